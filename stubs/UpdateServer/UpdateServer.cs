// Stand-in for the game's update server: answers request.php on 127.0.0.1 with the manifest
// {"dataversion": N}, or with the compressed database when the query asks for file=db.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace StandIn
{
    public class UpdateServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly int dataVersion;
        readonly byte[] database;

        /// <summary>"127.0.0.1:port", for UpdateConfig.ServerHost.</summary>
        public string Host { get; }

        public UpdateServer(int dataVersion, byte[] database)
        {
            this.dataVersion = dataVersion;
            this.database = database;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Host = "127.0.0.1:" + port;
            listener.Prefixes.Add("http://" + Host + "/");
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                var response = context.Response;
                if (context.Request.Url.AbsolutePath != "/request.php")
                {
                    response.StatusCode = 404;
                    response.Close();
                    continue;
                }
                byte[] body = context.Request.QueryString["file"] == "db"
                    ? database
                    : Encoding.UTF8.GetBytes("{\"dataversion\": " + dataVersion + "}");
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
