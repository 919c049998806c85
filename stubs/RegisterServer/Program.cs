// RegisterServer: a stand-in for renledor's register (licence) server, which cannot be had. It takes
// the form RegisterHelper.GetRegisterCode posts (nine fields, each one RSA block in Base64) and
// answers every request with a refusal message: it never issues a serial.
// Start: mono RegisterServer.exe <port>   (listens on http://127.0.0.1:<port>/)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace RegisterServer
{
    public static class Program
    {
        public const string Incomplete = "注册信息不完整!";
        public const string Refused = "注册失败: 此客户编号未获授权!";
        private static readonly string[] Fields = { "CustomerCode", "VerificationCode", "MachineCode", "CName", "CTelephone", "CEmail", "CQQ", "CSheng", "CShi" };

        public static void Main(string[] args)
        {
            Listen(int.Parse(args[0]));
            Console.WriteLine("RegisterServer listening on http://127.0.0.1:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Listen(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            listener.BeginGetContext(Answer, listener);
            return listener;
        }

        private static void Answer(IAsyncResult ar)
        {
            HttpListener listener = (HttpListener)ar.AsyncState;
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(ar);
            }
            catch (Exception)
            {
                return; // closed
            }
            listener.BeginGetContext(Answer, listener);
            string form;
            using (StreamReader reader = new StreamReader(context.Request.InputStream))
                form = reader.ReadToEnd();
            byte[] body = Encoding.UTF8.GetBytes(Refusal(form));
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string Refusal(string form)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string pair in form.Split('&'))
            {
                int i = pair.IndexOf('=');
                if (i > 0)
                    values[pair.Substring(0, i)] = Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
            }
            foreach (string name in Fields)
            {
                string value;
                if (!values.TryGetValue(name, out value) || !IsRsaBlock(value))
                    return Incomplete;
            }
            return Refused;
        }

        // The program's public key is 1024 bits, so each field is one 128-byte block.
        private static bool IsRsaBlock(string base64)
        {
            try
            {
                return Convert.FromBase64String(base64).Length == 128;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
