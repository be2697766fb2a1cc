using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Xunit;

// ApiCommunicator's settings and session are static in both parts, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PayrollTests {
    /// <summary>
    /// The stand-in payroll service, started in-process on 127.0.0.1 with a free port, fresh for
    /// each test.
    /// </summary>
    public class StandIn : IDisposable {
        public static readonly JObject Seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")));
        public static readonly string ApiKey = (string)Seed["apiKey"];
        public static readonly string Login = (string)Seed["login"];
        public static readonly string Password = (string)Seed["password"];
        public static readonly int Company = (int)Seed["company"]["firma_nr"];

        private readonly WebApplication app;

        public string Url { get; }

        public StandIn() {
            app = PayrollServer.PayrollApp.Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "Warning" });
            app.StartAsync().Wait();
            Url = app.Urls.First() + "/api/";
        }

        public void Dispose() {
            app.StopAsync().Wait();
        }
    }
}
