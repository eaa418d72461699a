// Stand-in for the game's servers (game API api.example v1/v2/v3, mall api.mall.example, switch
// config switch-config.example, images): an ASP.NET Core minimal API on loopback. The game reaches
// it through http_proxy and https_proxy (or HttpClient.DefaultProxy in tests), so it answers by path
// and ignores the host; an https request comes as CONNECT, then TLS with Certificate, made at the
// start for the game's hosts (the start hands it to the game through SSL_CERT_FILE). State lives in
// memory, one ServerState per app; goods and switch lists come from the JSON files in data/ beside
// it. Game API logic is in ServerState.cs.
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipelines;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Stubs.Server
{
    public static class ServerStub
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        /// <summary>The self-signed certificate that the https hosts answer with.</summary>
        public static readonly X509Certificate2 Certificate = MakeCertificate("api.example", "api.mall.example", "switch-config.example");

        // Names as declared (the JSON names), Chinese text unescaped.
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        // Game API routes and the versions HttpConst calls them under.
        private static readonly string[][] GameRoutes =
        {
            new[] { "user/login", "v1" },
            new[] { "user/update_user", "v1" },
            new[] { "user/query_user_task", "v1" },
            new[] { "balance/query_balance", "v1", "v3" },
            new[] { "balance/add_balance_trans", "v1", "v2" },
            new[] { "balance/query_award", "v1" },
            new[] { "sign/query_sign", "v1" },
            new[] { "sign/update_sign", "v1" },
            new[] { "balance/query_withdraw_data", "v1", "v2" },
            new[] { "balance/add_cash_trans", "v3" },
            new[] { "balance/add_cash_trans_v2", "v1" },
            new[] { "balance/query_withdraw_trans", "v1" },
            new[] { "balance/query_cash_trans", "v1" },
            new[] { "good/query_good", "v1" },
            new[] { "trans/add_good_trans", "v1" },
            new[] { "trans/query_good_trans", "v1" },
        };

        /// <summary>Builds (does not start) a server on url, with a fresh state.</summary>
        public static WebApplication Build(string[] args, string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args ?? new string[0],
                ContentRootPath = AppContext.BaseDirectory,
            });
            builder.WebHost.UseUrls(url);
            builder.WebHost.ConfigureKestrel(options => options.ConfigureEndpointDefaults(listen =>
            {
                // After a CONNECT, TLS; any other request goes on as plain http.
                ConnectionDelegate plain = null;
                listen.Use(next => async connection => await (await AcceptConnect(connection) ? next : plain)(connection));
                listen.UseHttps(Certificate);
                listen.Use(next => plain = next);
            }));
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            ServerState state = ServerState.Load(Path.Combine(AppContext.BaseDirectory, "data"));
            WebApplication app = builder.Build();

            // Switch config: the list for that identifier (and game), 404 when none.
            app.MapGet("/{identifier}.bytes", (string identifier) => SwitchList(state, identifier));
            app.MapGet("/{game}/{identifier}.bytes", (string game, string identifier) => SwitchList(state, game + "/" + identifier));

            // Mall: parameters in the query string, an order's in a form.
            app.MapGet("/mall/goods/list", () => JsonText(new { data = state.MallGoods }));
            app.MapPost("/mall/order/submit", async (HttpContext ctx) =>
            {
                Dictionary<string, string> f = await Fields(ctx.Request);
                lock (state)
                {
                    return JsonText(state.SubmitOrder(f));
                }
            });
            app.MapGet("/mall/order/list", async (HttpContext ctx) =>
            {
                Dictionary<string, string> f = await Fields(ctx.Request);
                lock (state)
                {
                    return JsonText(new { data = state.OrdersOf(Get(f, "userId")) });
                }
            });

            // Game API: POST form fields, the user's token in header "token".
            foreach (string[] route in GameRoutes)
            {
                string action = route[0];
                foreach (string ver in route.Skip(1))
                {
                    string v = ver;
                    app.MapPost("/" + v + "/" + action, async (HttpContext ctx) =>
                    {
                        Dictionary<string, string> f = await Fields(ctx.Request);
                        string token = ctx.Request.Headers["token"].ToString();
                        lock (state)
                        {
                            return JsonText(state.Game(v, action, token, f));
                        }
                    });
                }
            }

            // Images: any other GET path; a blank PNG sized by a WxH segment (default 1x1, cap 512).
            app.MapGet("/{**path}", (string path) =>
            {
                int w = 1;
                int h = 1;
                Match m = Regex.Match("/" + (path ?? ""), @"/(\d{1,6})x(\d{1,6})(?=/|$)");
                if (m.Success)
                {
                    w = Math.Clamp(int.Parse(m.Groups[1].Value), 1, 512);
                    h = Math.Clamp(int.Parse(m.Groups[2].Value), 1, 512);
                }
                return Results.Bytes(BlankPng.Make(w, h), "image/png");
            });
            return app;
        }

        /// <summary>Builds and starts a server on url (e.g. http://127.0.0.1:0 for a free port).</summary>
        public static WebApplication Start(string url)
        {
            WebApplication app = Build(new string[0], url);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>The address a started app listens on (the real port when started on port 0).</summary>
        public static string BaseUrl(WebApplication app)
        {
            IServerAddressesFeature addresses = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>();
            return addresses.Addresses.First();
        }

        // Answers and consumes a proxy client's "CONNECT host:443" head; false for any other request.
        private static async Task<bool> AcceptConnect(ConnectionContext connection)
        {
            PipeReader input = connection.Transport.Input;
            while (true)
            {
                ReadResult read = await input.ReadAsync();
                string head = Encoding.ASCII.GetString(read.Buffer.ToArray());
                bool connect = head.StartsWith("CONNECT ", StringComparison.Ordinal);
                int end = head.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (read.IsCompleted || (head.Length >= 8 && !connect))
                {
                    input.AdvanceTo(read.Buffer.Start);
                    return false;
                }
                if (connect && end >= 0)
                {
                    input.AdvanceTo(read.Buffer.GetPosition(end + 4));
                    await connection.Transport.Output.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                    return true;
                }
                input.AdvanceTo(read.Buffer.Start, read.Buffer.End);
            }
        }

        private static X509Certificate2 MakeCertificate(params string[] hosts)
        {
            using (RSA key = RSA.Create(2048))
            {
                CertificateRequest request = new CertificateRequest("CN=" + hosts[0], key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                SubjectAlternativeNameBuilder names = new SubjectAlternativeNameBuilder();
                foreach (string host in hosts)
                {
                    names.AddDnsName(host);
                }
                request.CertificateExtensions.Add(names.Build());
                return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            }
        }

        private static IResult SwitchList(ServerState state, string key)
        {
            List<SwitchEntry> list;
            if (!state.Switches.TryGetValue(key, out list))
            {
                return Results.NotFound();
            }
            return JsonText(list);
        }

        private static IResult JsonText(object value)
        {
            return Results.Text(JsonSerializer.Serialize(value, Json), "application/json; charset=utf-8");
        }

        // Query string and form fields together (form wins).
        private static async Task<Dictionary<string, string>> Fields(HttpRequest request)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> kv in request.Query)
            {
                fields[kv.Key] = kv.Value.ToString();
            }
            if (request.HasFormContentType)
            {
                IFormCollection form = await request.ReadFormAsync();
                foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> kv in form)
                {
                    fields[kv.Key] = kv.Value.ToString();
                }
            }
            return fields;
        }

        internal static string Get(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) && value != null ? value.Trim() : "";
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = ServerStub.DefaultUrl;
            int i = Array.IndexOf(args, "--urls");
            if (i >= 0 && i + 1 < args.Length)
            {
                url = args[i + 1];
            }
            WebApplication app = ServerStub.Build(args, url);
            File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "server.pem"), ServerStub.Certificate.ExportCertificatePem());
            Console.WriteLine("Server stand-in on " + url);
            app.Run();
        }
    }
}
