// Stand-in for the cross-promotion server (promotion2.crosspromo.example and promotion.crosspromo.example):
// serves the files of files/ by URL path, whatever the host name, so that the game reaches it through http_proxy.
using Microsoft.Extensions.FileProviders;

var app = WebApplication.Create(args);
app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(Path.Combine(AppContext.BaseDirectory, "files")) });
app.Run();
