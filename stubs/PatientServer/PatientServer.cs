// Stand-in for the imaging/patient server that SidexisManager talks to, and for the local date/time
// service ServiceAgentDateTime asks (http://localhost:8733/PatientData/DateTime). Not shipped.
// Patients are kept in memory as the JSON the clients send, under the default tenant SidexisManager
// asks for. Settings (environment):
//   PATIENTSERVER_IP (127.0.0.1), PATIENTSERVER_PORT (8732), PATIENTSERVER_DATETIME_PORT (8733).
//   SERVICEGATEWAY_MCAST_IP, SERVICEGATEWAY_MCAST_PORT (both unset: no discovery): the address and
//   port that the gateway hands out as discovery data. The server answers a UDP "DISCOVER" there
//   with "ip port" of its own address; a multicast address is joined as a group, any other (such as
//   127.0.0.1) is listened on as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PatientServer
{
    public class PatientServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<JObject> _patients = new List<JObject>();
        private readonly string _root;
        private readonly string _tenant;
        private readonly string _pdata;
        private readonly string _discoveryAnswer;
        private UdpClient _discovery;
        private int _lastId;

        public PatientServer()
        {
            var ip = Setting("PATIENTSERVER_IP", "127.0.0.1");
            var port = Setting("PATIENTSERVER_PORT", "8732");
            _root = string.Format("http://{0}:{1}/sironaserver/api", ip, port);
            _discoveryAnswer = ip + " " + port;
            _tenant = "817bb19c-95cb-40f3-9501-b7baa1d35cc5";
            _pdata = Path.Combine(Path.GetTempPath(), "PDATA");
            _listener.Prefixes.Add(_root + "/");
            _listener.Prefixes.Add(string.Format("http://localhost:{0}/PatientData/", Setting("PATIENTSERVER_DATETIME_PORT", "8733")));
        }

        public static void Main()
        {
            var server = new PatientServer();
            server.Start();
            Console.WriteLine("Patient server at {0}", server._root);
            Thread.Sleep(Timeout.Infinite);
        }

        private static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();

            var discoveryAddress = Setting("SERVICEGATEWAY_MCAST_IP", "");
            var discoveryPort = Setting("SERVICEGATEWAY_MCAST_PORT", "");
            if (discoveryAddress.Length == 0 || discoveryPort.Length == 0)
                return;
            var address = IPAddress.Parse(discoveryAddress);
            var isGroup = (address.GetAddressBytes()[0] & 0xF0) == 0xE0;
            _discovery = new UdpClient(new IPEndPoint(isGroup ? IPAddress.Any : address, int.Parse(discoveryPort)));
            if (isGroup)
                _discovery.JoinMulticastGroup(address);
            new Thread(AnswerDiscovery) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
            if (_discovery != null)
                _discovery.Close();
        }

        private void AnswerDiscovery()
        {
            var answer = Encoding.UTF8.GetBytes(_discoveryAnswer);
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    if (Encoding.UTF8.GetString(_discovery.Receive(ref from)) == "DISCOVER")
                        _discovery.Send(answer, answer.Length, from);
                }
                catch (Exception exception) when (exception is SocketException || exception is ObjectDisposedException)
                {
                    return;
                }
            }
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception exception) when (exception is HttpListenerException || exception is ObjectDisposedException || exception is InvalidOperationException)
                {
                    return;
                }

                int status;
                object answer;
                lock (_patients)
                    status = Answer(context.Request, out answer);
                var body = Encoding.UTF8.GetBytes(status == 200 ? JsonConvert.SerializeObject(answer) : (string)answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = status == 200 ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Answers one request; status 200 with an object written as JSON, or an error status with
        /// a text.
        /// </summary>
        private int Answer(HttpListenerRequest request, out object answer)
        {
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var query = request.QueryString;
            var tenantRoot = "/sironaserver/api/tenants/" + _tenant;
            answer = null;

            if (path == "/PatientData/DateTime")
                answer = DateTime.Now;
            else if (path == "/sironaserver/api/ping")
                answer = true;
            else if (path.StartsWith("/sironaserver/api/applications/") && path.EndsWith("/tenants/" + _tenant))
                answer = _root + "/tenants/" + _tenant;
            else if (path == tenantRoot + "/internal/pdatapath")
                answer = Find(query["patient"]) != null ? Path.Combine(_pdata, query["patient"]) : null;
            else if (path == tenantRoot + "/patient/list")
                answer = List(query);
            else if (path == tenantRoot + "/patient" && request.HttpMethod == "GET")
                answer = Find(query["id"]);
            else if (path == tenantRoot + "/patient" && (request.HttpMethod == "PUT" || request.HttpMethod == "POST"))
                return Save(request, out answer);

            if (answer != null)
                return 200;
            answer = "Not found: " + request.Url.PathAndQuery;
            return 404;
        }

        private JObject Find(string id)
        {
            return _patients.FirstOrDefault(p => (string)p["Id"] == id);
        }

        /// <summary>
        /// One page (pageSize 0: all) of the patients that match the given cardId, firstName,
        /// lastName and dateOfBirth.
        /// </summary>
        private List<JObject> List(System.Collections.Specialized.NameValueCollection query)
        {
            var filters = new Dictionary<string, string> { { "cardId", "CardId" }, { "firstName", "FirstName" }, { "lastName", "LastName" }, { "dateOfBirth", "BirthDate" } };
            IEnumerable<JObject> found = _patients;
            foreach (var filter in filters.Where(f => query[f.Key] != null))
                found = found.Where(p => (string)p[filter.Value] == query[filter.Key]).ToList();
            var pageSize = int.Parse(query["pageSize"] ?? "0");
            var pageIndex = int.Parse(query["pageIndex"] ?? "0");
            return pageSize > 0 ? found.Skip(pageSize * pageIndex).Take(pageSize).ToList() : found.ToList();
        }

        /// <summary>
        /// PUT creates a patient with a new Id; POST changes the fields sent for the patient of that
        /// Id.
        /// </summary>
        private int Save(HttpListenerRequest request, out object answer)
        {
            JObject sent;
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                sent = JObject.Parse(reader.ReadToEnd());

            if (request.HttpMethod == "PUT")
            {
                sent["Id"] = (++_lastId).ToString();
                _patients.Add(sent);
                answer = sent;
                return 200;
            }

            var patient = Find((string)sent["Id"]);
            if (patient == null)
            {
                answer = string.Format("Patient {0} does not exist.", sent["Id"]);
                return 404;
            }
            patient.Merge(sent);
            answer = patient;
            return 200;
        }
    }
}
