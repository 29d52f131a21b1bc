/*
 * Runs a web server built by OfficeServer.Build on loopback. It seeds the server from a temporary
 * JSON file with a user, a temperature reading, AC, light and desk records. Its address is
 * published both in Server and in the EOFFICE_SERVER environment variable, where the app looks for
 * it. Tests call StartOffice before driving the app and may call it again to restart with fresh
 * data, read server state through Holds, and rely on Dispose to stop the server after the base
 * driver.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace eOffice.Tests
{
    /// <summary>
    /// Starts the office services' stand-in on a free loopback port with its own data, and reads
    /// what it holds.
    /// </summary>
    public abstract class OfficeDriver : AppDriver
    {
        WebApplication office;

        protected void StartOffice(DateTime? readingTime = null)
        {
            // Stopping the earlier server first lets a test restart the services mid-test, so
            // anything the old instance held, such as sessions, is gone.
            office?.StopAsync().Wait();
            var data = Path.GetTempFileName();
            File.WriteAllText(data, new JObject
            {
                ["users"] = JArray.Parse("[{ userId: 'Alice', password: 's3cret' }]"),
                ["temperature"] = new JObject { ["currentTemperature"] = "23", ["temperatureCurrentTime"] = readingTime },
                ["ac"] = JObject.Parse("{ id: 1, acStatus: 'off' }"),
                ["light"] = JObject.Parse("{ id: 1, machineStatus: 'on', appStatus: 'on' }"),
                ["desks"] = JArray.Parse(@"[
                    { floor: '4', positionId: 1, link: 'plusaz4feature', twitter_user: 'amy' },
                    { floor: '4', positionId: 2, link: 'bold', twitter_user: 'ben' },
                    { floor: '4', positionId: 3, link: 'nothing', twitter_user: '\u2063' },
                    { floor: '4', positionId: 4, link: 'desk', twitter_user: 'ixmetia' },
                    { floor: '4', positionId: 5, link: 'desk', twitter_user: 'dan' },
                    { floor: '6', positionId: 6, link: 'nothing', twitter_user: '\u2063' },
                    { floor: '6', positionId: 10, link: 'plusaz4feature', twitter_user: 'eve' }]")
            }.ToString());
            // Port 0 lets the system choose a free port; the bound address is read back from Urls
            // after Start.
            office = OfficeServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--data", data, "--Logging:LogLevel:Default", "Warning" });
            File.Delete(data);
            office.Start();
            // Single throws unless exactly one address is bound, which the single --urls value
            // gives.
            Server = office.Urls.Single();
            Environment.SetEnvironmentVariable("EOFFICE_SERVER", Server);
        }

        protected string Holds(string path, string key)
        {
            using (var client = new HttpClient())
            {
                // Blocks on GET Server/api/path and returns ApiData.key as a string, so
                // Holds("Light", "appStatus") reads ApiData.appStatus from /api/Light.
                return (string)JObject.Parse(client.GetStringAsync(Server + "/api/" + path).Result)["ApiData"][key];
            }
        }

        protected static void SignIn(string userId, string password)
        {
            // The cast throws unless the login form is the current page.
            var login = (LoginForm)CurrentPage;
            Type(login, "UserId", userId);
            Type(login, "Password", password);
            Tap(login, "Login");
        }

        protected static string Message(Page page, string labelName)
        {
            return page.FindByName<Label>(labelName).Text;
        }

        public override void Dispose()
        {
            base.Dispose();
            office?.StopAsync().Wait();
        }
    }
}
