// Stand-in for the office's user service (users and sessions), IoT service (temperature, AC,
// light) and desk service, every route under /api/. Its state is kept in memory, loaded at start
// from a JSON data file (--data, data.json by default); it listens on --urls,
// http://127.0.0.1:5080 by default. Every reply is { IsSearchMsg, ApiData } but GetDesk's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

public static class OfficeServer
{
    // The user service's codes: the sign-in refusals that the app's LoginDict names, and 702 for
    // a session ended or a password changed.
    const int UnknownUser = 701, Done = 702, WrongPassword = 703, UnknownSession = 704;

    // Keeps the invisible separator of an available desk as it is, since the app drops every
    // backslash of the reply.
    static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Main(string[] args)
    {
        Build(args).Run();
    }

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
        var office = JsonSerializer.Deserialize<Office>(File.ReadAllText(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json")), new JsonSerializerOptions(JsonSerializerDefaults.Web));
        var loaded = DateTime.Now;
        office.Temperature.temperatureCurrentTime ??= loaded;
        office.Light.machineUpdatedAt ??= loaded;
        var sessions = new Dictionary<long, string>();
        var nextSession = 1000L;
        var app = builder.Build();
        if (string.IsNullOrEmpty(builder.Configuration["urls"]))
        {
            app.Urls.Add("http://127.0.0.1:5080");
        }

        app.MapPost("/api/Auth", (SignIn request) =>
        {
            lock (office)
            {
                var user = office.Find(request.proUserName);
                if (user == null || user.password != request.proPassword)
                {
                    return Reply(true, user == null ? UnknownUser : WrongPassword);
                }
                sessions[++nextSession] = user.userId;
                return Reply(false, new { SessionId = nextSession, UserId = user.userId });
            }
        });
        app.MapPut("/api/UserSession/{id}", (long id) =>
        {
            lock (office)
            {
                return Reply(true, sessions.Remove(id) ? Done : UnknownSession);
            }
        });
        app.MapPost("/api/ChangePassword", (PasswordChange request) =>
        {
            lock (office)
            {
                var user = office.Find(request.UserCode);
                if (user == null || user.password != request.CurrentPassword)
                {
                    return Reply(true, user == null ? "No such user." : "The current password is wrong.");
                }
                user.password = request.NewPassword;
                return Reply(true, Done.ToString());
            }
        });
        app.MapGet("/api/temperature/templightac", () =>
        {
            lock (office)
            {
                return Reply(false, new
                {
                    office.Temperature.currentTemperature,
                    office.Temperature.temperatureCurrentTime,
                    office.Light.appStatus,
                    office.Ac.acStatus,
                    lightId = office.Light.id,
                    office.Light.machineStatus,
                    office.Light.machineUpdatedAt
                });
            }
        });
        app.MapPut("/api/updateacinfo/{id}", (int id, AcUpdate request) =>
        {
            lock (office)
            {
                if (id != office.Ac.id)
                {
                    return Reply(true, "No such AC.");
                }
                office.Ac.acStatus = request.acStatus;
                return Reply(false, office.Ac);
            }
        });
        app.MapGet("/api/Light", () =>
        {
            lock (office)
            {
                return Reply(false, new { office.Light.id, office.Light.machineStatus, office.Light.appStatus });
            }
        });
        app.MapPut("/api/Light/{id}", (int id, LightUpdate request) =>
        {
            lock (office)
            {
                if (id != office.Light.id)
                {
                    return Reply(true, "No such light.");
                }
                office.Light.appStatus = request.appStatus;
                return Reply(false, new { office.Light.id, office.Light.machineStatus, office.Light.appStatus });
            }
        });
        app.MapGet("/api/GetDesk", (string floor, int positionid) =>
        {
            var desk = office.Desks.FirstOrDefault(d => d.floor == floor && d.positionId == positionid);
            if (desk == null)
            {
                return Results.NotFound();
            }
            // The desk is a JSON object sent inside a JSON string, as the app expects.
            var text = JsonSerializer.Serialize(new { desk.link, desk.twitter_user }, Relaxed);
            return Results.Text(JsonSerializer.Serialize(text, Relaxed), "application/json");
        });
        return app;
    }

    static IResult Reply(bool isSearchMsg, object apiData)
    {
        return Results.Json(new { IsSearchMsg = isSearchMsg, ApiData = apiData });
    }

    public record SignIn(string proUserName, string proPassword);
    public record PasswordChange(string UserCode, string CurrentPassword, string NewPassword);
    public record AcUpdate(string acStatus);
    public record LightUpdate(string appStatus);

    class Office
    {
        public List<User> Users { get; set; }
        public Reading Temperature { get; set; }
        public Ac Ac { get; set; }
        public Lamp Light { get; set; }
        public List<Desk> Desks { get; set; }

        public User Find(string userId)
        {
            return Users.FirstOrDefault(u => u.userId.ToLower() == userId?.ToLower());
        }
    }

    class User
    {
        public string userId { get; set; }
        public string password { get; set; }
    }

    class Reading
    {
        public string currentTemperature { get; set; }
        public DateTime? temperatureCurrentTime { get; set; }
    }

    class Ac
    {
        public int id { get; set; }
        public string acStatus { get; set; }
    }

    class Lamp
    {
        public int id { get; set; }
        public string machineStatus { get; set; }
        public string appStatus { get; set; }
        public DateTime? machineUpdatedAt { get; set; }
    }

    class Desk
    {
        public string floor { get; set; }
        public int positionId { get; set; }
        public string link { get; set; }
        public string twitter_user { get; set; }
    }
}
