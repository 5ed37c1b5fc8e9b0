/*
 * Razor page model that binds two HTML fields and two tokens from posted forms. The default post
 * handler only sets Saved, while the ChangeToken handler passes the bound tokens to
 * GBFileClient.ChangeToken and keeps its reply in Result.
 */
using System.ComponentModel.DataAnnotations;
using GBFilesClient;
using GBFilesClient.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace Example.Pages
{
    public class IndexModel : PageModel
    {
        [BindProperty]
        public string Body { get; set; } = "<p>Edited with <b>asp-for</b></p>";

        [BindProperty]
        public string Summary { get; set; } = "<p>Edited with <i>value</i></p>";

        public bool Saved { get; set; }

        // Empty fields stay empty strings, so the file server says what is wrong with them.
        [BindProperty, DisplayFormat(ConvertEmptyStringToNull = false)]
        public string Token { get; set; } = "demo";

        [BindProperty, DisplayFormat(ConvertEmptyStringToNull = false)]
        public string NewToken { get; set; } = "";

        public ChangeTokenResponseModel Result { get; set; }

        public void OnPost() => Saved = true;

        /// <summary>
        /// Result has no initializer, so it stays null until this handler runs.
        /// </summary>
        public void OnPostChangeToken() => Result = GBFileClient.ChangeToken(Token, NewToken);
    }
}
