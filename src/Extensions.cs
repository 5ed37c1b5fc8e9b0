/*
 * Sets up the client in an ASP.NET Core app. UseGBFilesClient reads the "GBFilesConfig" section
 * into the static Config, falls back to a fixed default file server, and serves the embedded
 * CKEditor files under /ckeditor. Razor pages then call the render extensions to emit tags that
 * point at the configured file server. The CKEditor script is added only when the ckeditor tag
 * helper has set its per-request flag, or when auto-inclusion is turned off. UseGBFilesClient must
 * run before rendering; otherwise Config is null, the server part of each URL is empty, and the
 * result is "/FileManage.js".
 */
using GBFilesClient.General;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
namespace GBFilesClient
{
    public static class Extensions
    {
        static System.Reflection.Assembly assem = typeof(Extensions).Assembly;
        /// <summary>
        /// Exposes the resources embedded in this assembly under the "GBFilesClient.ckeditor"
        /// namespace as files. The static file options below map them to the /ckeditor request
        /// path.
        /// </summary>
        static EmbeddedFileProvider FileProvider = new EmbeddedFileProvider(assem, "GBFilesClient.ckeditor");

        /// <summary>
        /// This one static instance is shared by all requests. It is set only by UseGBFilesClient
        /// and is read by the render methods and by GBFileClient.ChangeToken.
        /// </summary>
        internal static GBFilesConfig Config;
        /// <summary>
        /// Registers no services; all setup happens in UseGBFilesClient.
        /// </summary>
        public static void AddGBFilesClient(this Microsoft.Extensions.DependencyInjection.IServiceCollection services)
        {

        }

        public static void UseGBFilesClient(this Microsoft.AspNetCore.Builder.IApplicationBuilder builder)
        {
            // 初始化静态配置 Config
            var Configuration = builder.ApplicationServices.GetService<IConfiguration>();
            if (Configuration != null)
            {
                // Get returns null when the section is absent, and the next check covers that
                // case.
                Config = Configuration.GetSection("GBFilesConfig")?.Get<GBFilesConfig>();
            }
            if (Config == null)
            {
                Config = new GBFilesConfig();
            }
            // An empty setting is replaced with the default, just as a missing one is.
            if (string.IsNullOrEmpty(Config.FileServer))
            {
                Config.FileServer = "https://files.example";
            }
            var options = new Microsoft.AspNetCore.Builder.StaticFileOptions
            {
                FileProvider = FileProvider, //内嵌文件
                RequestPath = new PathString("/ckeditor")
            };

            builder.UseStaticFiles(options);
        }

        /// <summary>
        /// With auto-inclusion off, this returns true. Otherwise it returns true only when Items
        /// holds the key with a boxed true; a missing key, null or a non-bool value gives false.
        /// </summary>
        private static bool IsIncludeFileManage(RazorPageBase razorPage, bool IsAutoInclude = true)
        {
            if (!IsAutoInclude)
            {
                return true;
            }
            var items = razorPage.ViewContext.HttpContext.Items;
            if (items.ContainsKey(ItemTempKey.IsActiveFilesManage))
            {
                if (items[ItemTempKey.IsActiveFilesManage] as bool? == true)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Follows the same rule as IsIncludeFileManage, but reads the CKEditor flag.
        /// </summary>
        private static bool IsIncludeCKEdit(RazorPageBase razorPage, bool IsAutoInclude = true)
        {
            if (!IsAutoInclude)
            {
                return true;
            }
            var items = razorPage.ViewContext.HttpContext.Items;
            if (items.ContainsKey(ItemTempKey.IsActiveCKEdit))
            {
                if (items[ItemTempKey.IsActiveCKEdit] as bool? == true)
                {
                    return true;
                }
            }
            return false;
        }

        public static Microsoft.AspNetCore.Html.HtmlString RenderFilesClientScripts(this RazorPageBase razorPage, bool IsAutoInclude = true)
        {

            var includeFileManage = IsIncludeFileManage(razorPage, IsAutoInclude);
            var includeCKEdit = IsIncludeCKEdit(razorPage, IsAutoInclude);

            var html = "";
            // The FileManage.js tag is emitted on every call, whatever the flags are.
            html += "<script src='" + Config?.FileServer + "/FileManage.js'></script>\r\n";
            if (includeCKEdit)
            {
                // This relative path is served by the static file middleware that UseGBFilesClient
                // registers.
                html += "<script src='/ckeditor/ckeditor.js'></script>\r\n";
            }

            // Wrapping the markup in HtmlString makes Razor write it without encoding.
            return new Microsoft.AspNetCore.Html.HtmlString(html);
        }

        public static Microsoft.AspNetCore.Html.HtmlString RenderFilesClientCss(this RazorPageBase razorPage, bool IsAutoInclude = true)
        {

            var html = "";
            html += "<link rel='stylesheet' href='" + Config?.FileServer + "/FileManage.css' type='text/css' />\r\n";

            return new Microsoft.AspNetCore.Html.HtmlString(html);
        }

    }
}
