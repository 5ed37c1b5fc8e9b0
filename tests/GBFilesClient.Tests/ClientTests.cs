/*
 * Tests that run the example app in memory through WebApplicationFactory. They check the rendered
 * editor tags, where the file server's stylesheet and script links land, the embedded CKEditor
 * files, and GBFileClient.ChangeToken against a throwaway local server.
 */
using GBFilesClient.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Razor;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Xunit;

namespace GBFilesClient.Tests
{
    // Extensions.Config is static and set by UseGBFilesClient, so these tests stay in one class and
    // run one at a time.
    public class ClientTests
    {
        // The example app, optionally with another GBFilesConfig:FileServer setting.
        static HttpClient App(string fileServer = null) =>
            new WebApplicationFactory<Program>().WithWebHostBuilder(b => b.ConfigureAppConfiguration((_, config) =>
            {
                // Null keeps the app's own setting, while an empty string overrides it, which the
                // fallback test relies on.
                if (fileServer != null)
                    config.AddInMemoryCollection(new Dictionary<string, string> { ["GBFilesConfig:FileServer"] = fileServer });
            })).CreateClient();

        class PageWithoutEditor : RazorPage
        {
            public override Task ExecuteAsync() => Task.CompletedTask;
        }

        [Fact]
        public async Task EditorPageRendersBothTagsAndTheLinks()
        {
            var html = await App().GetStringAsync("/");

            // Only the asp-for tag carries Token="demo", and the value-based tag below has an Id
            // instead; both HTML-encode their content.
            Assert.Contains("<textarea data-ckediter=\"true\" Name=\"Body\" Token=\"demo\">&lt;p&gt;Edited with &lt;b&gt;asp-for&lt;/b&gt;&lt;/p&gt;</textarea>", html);
            Assert.Contains("<textarea data-ckediter=\"true\" Id=\"summary\" Name=\"Summary\">&lt;p&gt;Edited with &lt;i&gt;value&lt;/i&gt;&lt;/p&gt;</textarea>", html);
            Assert.True(html.IndexOf("http://127.0.0.1:5081/FileManage.css") < html.IndexOf("</head>"));
            // The file manager script must follow the last editor tag and come before the CKEditor
            // script.
            var script = html.IndexOf("<script src='http://127.0.0.1:5081/FileManage.js'>");
            Assert.True(html.LastIndexOf("</textarea>") < script);
            Assert.True(script < html.IndexOf("<script src='/ckeditor/ckeditor.js'>"));
        }

        [Fact]
        public async Task CKEditorFilesAreServedFromTheAssembly()
        {
            var client = App();

            // GetStringAsync throws on a failed status, and the substrings confirm real script and
            // skin content.
            Assert.Contains("CKEDITOR", await client.GetStringAsync("/ckeditor/ckeditor.js"));
            Assert.Contains(".cke_", await client.GetStringAsync("/ckeditor/skins/moono-lisa/editor.css"));
        }

        [Fact]
        public async Task ChangeTokenSendsBothTokensAndReturnsTheReply()
        {
            string received = null;
            var server = WebApplication.Create();
            // Port 0 picks a free port, and the bound address is read from server.Urls after
            // StartAsync.
            server.Urls.Add("http://127.0.0.1:0");
            server.MapGet("/ChangeToken", (HttpRequest request) =>
            {
                // The space, ampersand and plus arrive intact only if ChangeToken URL-encodes both
                // query values.
                received = request.Query["token"] + "|" + request.Query["newToken"];
                return Results.Json(new ChangeTokenResponseModel { Status = "ok", Message = "changed" });
            });
            await server.StartAsync();
            try
            {
                // Starting the app makes UseGBFilesClient store this server's address, and the
                // returned client itself is not used.
                App(server.Urls.First());

                var reply = GBFileClient.ChangeToken("old token&x", "new+token");

                Assert.Equal("old token&x|new+token", received);
                Assert.Equal("ok", reply.Status);
                Assert.Equal("changed", reply.Message);
            }
            finally
            {
                await server.StopAsync();
            }
        }

        [Fact]
        public async Task LinksFallBackToTheFixedHostWithoutAFileServer()
        {
            var html = await App("").GetStringAsync("/");

            Assert.Contains("<link rel='stylesheet' href='https://files.example/FileManage.css'", html);
            Assert.Contains("<script src='https://files.example/FileManage.js'>", html);
        }

        [Fact]
        public void ScriptsIncludeTheEditorOnlyAfterAnEditorTagOrWhenForced()
        {
            // A fresh ViewContext means no editor tag has run in this context.
            var page = new PageWithoutEditor { ViewContext = new ViewContext { HttpContext = new DefaultHttpContext() } };

            var auto = page.RenderFilesClientScripts().Value;
            var forced = page.RenderFilesClientScripts(IsAutoInclude: false).Value;

            Assert.Contains("/FileManage.js", auto);
            Assert.DoesNotContain("/ckeditor/ckeditor.js", auto);
            Assert.Contains("/FileManage.js", forced);
            Assert.Contains("/ckeditor/ckeditor.js", forced);
        }

        [Fact]
        public void ChangeTokenRefusesNullTokens()
        {
            Assert.Equal("token", Assert.Throws<ArgumentNullException>(() => GBFileClient.ChangeToken(null, "new")).ParamName);
            Assert.Equal("newToken", Assert.Throws<ArgumentNullException>(() => GBFileClient.ChangeToken("old", null)).ParamName);
        }
    }
}
