/*
 * Hosts the example Razor pages with GBFilesClient registered and enabled.
 */
using GBFilesClient;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorPages();
builder.Services.AddGBFilesClient();

var app = builder.Build();
app.UseGBFilesClient();
app.MapRazorPages();
app.Run();
