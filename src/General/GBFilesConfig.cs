namespace GBFilesClient.General
{
    /// <summary>
    /// 配置
    /// </summary>
    public class GBFilesConfig
    {
        /// <summary>
        /// 文件服务器
        /// </summary>
        public string FileServer { get; set; }
    }
}
