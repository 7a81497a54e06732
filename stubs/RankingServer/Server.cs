// Stand-in for the game's ranking server (ranking.cgi next to the application), which cannot be had here.
// Listens on loopback, answers POSTs to ranking.cgi under any folder, and keeps the rows in memory while it runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace RankingServer
{
    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<(string Name, uint Score, string Date, string Host)> rows = new List<(string, uint, string, string)>();

        public Server(int port)
        {
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public static void Main(string[] args)
        {
            new Server(int.Parse(args[0]));
            Console.WriteLine("ranking.cgi stand-in on http://localhost:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                HttpListenerResponse response = context.Response;
                if (context.Request.HttpMethod != "POST" || !context.Request.Url.AbsolutePath.EndsWith("/ranking.cgi"))
                {
                    response.StatusCode = 404;
                    response.Close();
                    continue;
                }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] answer = new UTF8Encoding(false).GetBytes(Answer(body, context.Request.RemoteEndPoint.Address.ToString()).ToString());
                response.ContentType = "text/xml; charset=utf-8";
                response.Close(answer, false);
            }
        }

        private XElement Answer(string body, string host)
        {
            var form = new Dictionary<string, string>();
            foreach (string[] pair in body.Split('&').Select(p => p.Split('=', 2)))
            {
                form[WebUtility.UrlDecode(pair[0])] = pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "";
            }
            lock (rows)
            {
                if (form.TryGetValue("mode", out string mode) && mode == "regist")
                {
                    form.TryGetValue("name", out string name);
                    form.TryGetValue("score", out string score);
                    if (string.IsNullOrEmpty(name))
                    {
                        return new XElement("result", "NONAME");
                    }
                    if (!uint.TryParse(score, NumberStyles.None, CultureInfo.InvariantCulture, out uint value))
                    {
                        return new XElement("result", "BADSCORE");
                    }
                    rows.Add((name, value, DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture), host));
                }
                return new XElement("response", new XElement("result", "OK"),
                    rows.OrderByDescending(r => r.Score).Select(r => new XElement("ranking",
                        new XAttribute("name", r.Name), new XAttribute("score", r.Score),
                        new XAttribute("date", r.Date), new XAttribute("host", r.Host))));
            }
        }
    }
}
