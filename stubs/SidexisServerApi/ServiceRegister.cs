// Stand-in for the imaging server's client assembly (Sirona.Server.Api), written from SidexisManager's
// calls; not shipped. Discovery asks a multicast group by UDP ("DISCOVER") and takes the first answer
// "ip port", which the server stand-in (stubs/PatientServer) gives. Used only with automatic discovery
// on (SERVICEGATEWAY_AUTOMODE=1); otherwise the server is found by its address.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Sirona.Server.Api
{
    public class ServiceRegister : IDisposable
    {
        private const int AnswerTimeout = 3000;

        public event EventHandler RaiseServerFoundEvent;
        public event EventHandler RaiseServerLostEvent;

        public string ServerIpAddress { get; set; }
        public int ServerPort { get; set; }

        /// <summary>
        /// This machine's address on the way to the found server.
        /// </summary>
        public string ClientIpAddress { get; private set; }

        /// <summary>
        /// Searches the server in the multicast group, sending from lastClientIpAddress when given.
        /// Raises RaiseServerFoundEvent when one answers, RaiseServerLostEvent when a known server
        /// no longer does.
        /// </summary>
        public bool Discovery(string multicastAddress, int multicastPort, string lastClientIpAddress)
        {
            var hadServer = !string.IsNullOrEmpty(ServerIpAddress);
            try
            {
                var local = string.IsNullOrEmpty(lastClientIpAddress) ? IPAddress.Any : IPAddress.Parse(lastClientIpAddress);
                using (var udp = new UdpClient(new IPEndPoint(local, 0)))
                {
                    udp.Client.ReceiveTimeout = AnswerTimeout;
                    var query = Encoding.UTF8.GetBytes("DISCOVER");
                    udp.Send(query, query.Length, new IPEndPoint(IPAddress.Parse(multicastAddress), multicastPort));
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var answer = Encoding.UTF8.GetString(udp.Receive(ref from)).Split(' ');
                    ServerIpAddress = answer[0];
                    ServerPort = int.Parse(answer[1]);
                    // The found server is the one that WebApiHelper's tenant lookup asks.
                    WebApiHelper.IsServerReachable(string.Format("http://{0}:{1}/sironaserver/api", ServerIpAddress, ServerPort), AnswerTimeout);
                    using (var route = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                    {
                        route.Connect(IPAddress.Parse(ServerIpAddress), ServerPort);
                        ClientIpAddress = ((IPEndPoint)route.LocalEndPoint).Address.ToString();
                    }
                }
            }
            catch (Exception exception) when (exception is SocketException || exception is FormatException || exception is IndexOutOfRangeException)
            {
                ServerIpAddress = string.Empty;
                if (hadServer && RaiseServerLostEvent != null)
                    RaiseServerLostEvent(this, EventArgs.Empty);
                return false;
            }

            if (RaiseServerFoundEvent != null)
                RaiseServerFoundEvent(this, EventArgs.Empty);
            return true;
        }

        public void Dispose()
        {
        }
    }
}
