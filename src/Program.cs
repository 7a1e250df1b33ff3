/*
 * Builds and runs the category web service: MVC controllers with API versioning, a SQLite database
 * context, one category service per request scope, and singleton logging and SignalR broadcasting.
 * The database schema is created before the routes and the broadcast hub are mapped.
 */
using GALREVAN.BaseCategory.Business;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Business;
using GALREVAN.Framework.SignalRUtils;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddControllers();
builder.Services.AddApiVersioning(options => options.DefaultApiVersion = new ApiVersion(1, 0));
builder.Services.AddSignalR();
builder.Services.AddDbContext<BaseServiceDbContext>(options =>
    options.UseSqlite(builder.Configuration.GetConnectionString("BaseService")));
builder.Services.AddScoped<IBaseCategoryService, BaseCategoryService>();
builder.Services.AddSingleton<ILoggingService, LoggingService>();
builder.Services.AddSingleton(typeof(IBoastcaster<>), typeof(Boastcaster<>));

var app = builder.Build();

using (var scope = app.Services.CreateScope())
{
    // EnsureCreated makes the tables only when the database is missing and never alters an
    // existing one.
    scope.ServiceProvider.GetRequiredService<BaseServiceDbContext>().Database.EnsureCreated();
}

app.MapControllers();
app.MapHub<BroadcastHub>(BroadcastHub.Path);

app.Run();
