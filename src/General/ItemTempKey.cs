namespace GBFilesClient.General
{
    /// <summary>
    /// 标限字段Key
    /// </summary>
    internal static class ItemTempKey
    {
        /// <summary>
        /// Prefix keeps these HttpContext.Items keys apart from other components' keys; the fields
        /// are mutable, so changing them at run time breaks the match.
        /// </summary>
        public static string GBFilesKey = "GBFilesKey.";

        /// <summary>
        /// 是否激活CKEdit
        /// </summary>
        public static string IsActiveCKEdit = GBFilesKey+"IsActiveCKEdit";

        /// <summary>
        /// 是否激活FilesManage
        /// </summary>
        public static string IsActiveFilesManage = GBFilesKey+"IsActiveFilesManage";
    }
}
