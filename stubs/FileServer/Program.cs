// Stand-in for the remote file server, as GBFilesClient calls it and no more: it serves
// wwwroot/FileManage.js and FileManage.css, and changes tokens kept in memory on /ChangeToken.
using System.Text.Json;

var app = WebApplication.CreateBuilder(args).Build();
var tokens = new HashSet<string>(app.Configuration.GetSection("Tokens").Get<string[]>() ?? []);

app.UseStaticFiles();
app.MapGet("/ChangeToken", (string token, string newToken) =>
{
    string status = "error", message;
    lock (tokens)
    {
        if (string.IsNullOrEmpty(newToken))
            message = "The new token is empty.";
        else if (!tokens.Contains(token))
            message = "The token is unknown.";
        else
        {
            tokens.Remove(token);
            tokens.Add(newToken);
            (status, message) = ("ok", "The token is changed.");
        }
    }
    return Results.Text(JsonSerializer.Serialize(new { Status = status, Message = message }), "application/json");
});
app.Run();
