// Stand-in server for the PayGlobe payment gateway and Oracle Simphony Transaction Services, which can't be
// had here: one HttpListener on http://127.0.0.1:{port}/ that hands PayGlobe paths to PayGlobeStandIn and
// every other request to SimphonyStandIn. Not the real services: see README.md, "Stand-ins".
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace StandIns
{
    public class StandInServer
    {
        private HttpListener _listener;
        private PayGlobeStandIn _payGlobe;
        private SimphonyStandIn _simphony = new SimphonyStandIn();

        public void Start(int port, string secret)
        {
            _payGlobe = new PayGlobeStandIn(port, secret);
            _listener = new HttpListener();
            _listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                string body;
                using (StreamReader sr = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = sr.ReadToEnd();

                int status = 500;
                string contentType = "text/plain";
                string answer;
                try
                {
                    answer = context.Request.Url.AbsolutePath.Contains("/pgw/payment/")
                        ? _payGlobe.Handle(context.Request, body, out status, out contentType)
                        : _simphony.Handle(context.Request, body, out status, out contentType);
                }
                catch (Exception ex)
                {
                    answer = ex.Message;
                }

                byte[] buffer = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = buffer.Length;
                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                context.Response.Close();
            }
        }

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            StandInServer server = new StandInServer();
            server.Start(port, args[1]);
            Console.WriteLine("PayGlobe and Simphony stand-ins listening on http://127.0.0.1:{0}/ (Ctrl+C stops)", port);

            ManualResetEvent stopped = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
            stopped.WaitOne();
            server.Stop();
        }
    }
}
