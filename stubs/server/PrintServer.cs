// Stand-in for the print server (its PHP pages and the SOAP login service): a small working replacement
// on HttpListener that computes every answer from its data folder (users.txt, cache/, queue/, sent/, mail.log).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Stubs.Server
{
    public class PrintServer
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";
        private readonly HttpListener listener = new HttpListener();
        private readonly string data;

        public PrintServer(string prefix, string dataFolder)
        {
            listener.Prefixes.Add(prefix.EndsWith("/") ? prefix : prefix + "/");
            data = Path.GetFullPath(dataFolder);
        }

        public static void Main(string[] args)
        {
            new PrintServer(args[0], args[1]).Start();
            Console.WriteLine("listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception) { context.Response.StatusCode = 500; }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            if (path == "/service.php")
            {
                Send(context, LoginCheck(body), "text/xml; charset=utf-8");
            }
            else if (path.StartsWith("/cache/"))
            {
                SendFile(context, Path.Combine(data, Uri.UnescapeDataString(path.Substring(1))), null);
            }
            else if (path == "/getPrintToFile.php")
            {
                var form = HttpUtility.ParseQueryString(body);
                string[] token = Token(form["token"]);
                if (token == null || token[1] != form["userId"] || token[2] != form["unitCode"])
                {
                    Send(context, "error", "text/html; charset=utf-8");
                    return;
                }
                string queue = Path.Combine(data, "queue", token[2], token[1]);
                IEnumerable<string> files = Directory.Exists(queue)
                    ? Directory.GetDirectories(queue).SelectMany(folder => Directory.GetFiles(folder).Select(file => Path.GetFileName(folder) + "#" + Path.GetFileName(file)))
                    : Enumerable.Empty<string>();
                Send(context, string.Join("[dothing]", files), "text/html; charset=utf-8");
            }
            else if (path == "/printDownFile.php")
            {
                string query = context.Request.RawUrl;
                string[] token = Token(query.Substring(query.IndexOf("token=") + 6));
                if (token == null || token.Length != 5)
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                string file = Path.Combine(token[2], token[1], token[3], token[4]);
                SendFile(context, Path.Combine(data, "queue", file), Path.Combine(data, "sent", file));
            }
            else if (path == "/sendMailToSys.php")
            {
                var form = HttpUtility.ParseQueryString(body);
                File.AppendAllText(Path.Combine(data, "mail.log"), form["unitCode"] + " " + form["userId"] + " " + form["logStr"] + "\n");
                Send(context, "ok", "text/html; charset=utf-8");
            }
            else
            {
                context.Response.StatusCode = 404;
            }
        }

        private string LoginCheck(string envelope)
        {
            XElement call = XDocument.Parse(envelope).Descendants(Tempuri + "loginCheck").Single();
            JObject login = JObject.Parse((string)call.Element(Tempuri + "loginStr"));
            string unitCode = (string)call.Element(Tempuri + "unitCode");
            string rndstr = (string)call.Element(Tempuri + "rndstr");
            string device = unitCode + " " + (string)login["userId"] + " " + (string)login["passWord"];
            JObject result = new JObject { ["islogin"] = "0", ["error"] = "设备编号或密码错误" };
            if (File.ReadAllLines(Path.Combine(data, "users.txt")).Any(line => line.Trim() == device))
            {
                string cache = Path.Combine(data, "cache", "Get_Print_Login", unitCode, (string)login["userId"] + ".html");
                Directory.CreateDirectory(Path.GetDirectoryName(cache));
                File.WriteAllText(cache, rndstr);
                result = new JObject { ["islogin"] = "1", ["error"] = "" };
            }
            return new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", new XElement(Tempuri + "loginCheckResponse",
                    new XElement(Tempuri + "loginCheckResult", result.ToString()))))).ToString();
        }

        //令牌：base64(时间戳###userId###unitCode[###folder###file])，时间戳为Unix秒加19761007，十分钟内有效
        private static string[] Token(string token)
        {
            try
            {
                string[] parts = Encoding.UTF8.GetString(Convert.FromBase64String(token)).Split(new[] { "###" }, StringSplitOptions.None);
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 19761007;
                return parts.Length >= 3 && Math.Abs(now - long.Parse(parts[0])) <= 600 ? parts : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static void Send(HttpListenerContext context, string text, string contentType)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = contentType;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        //发送文件；moveTo不为空时发送后移到该处，不再列出
        private static void SendFile(HttpListenerContext context, string file, string moveTo)
        {
            if (!File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] bytes = File.ReadAllBytes(file);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            if (moveTo != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(moveTo));
                File.Delete(moveTo);
                File.Move(file, moveTo);
            }
        }
    }
}
