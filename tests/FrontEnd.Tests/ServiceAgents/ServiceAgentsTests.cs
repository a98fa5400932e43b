/*
 * Drives the gateway's service agents end to end against a locally started patient server. A class
 * fixture starts that server once, seeds three patients and sets the discovery environment
 * variables. Each test instance starts the agents through Program.Start. Request sends a
 * serialized DTO through NativeGateway.Dispatch and deserializes what the gateway got back. Some
 * tests point the agents elsewhere with PATIENTSERVER_PORT or SERVICEGATEWAY_AUTOMODE and clear
 * those again in finally, because environment variables are process-wide. The NativeGateway
 * collection keeps these tests from running in parallel with the other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Dto;
using FrontEnd.Tests.PInvoke;
using global::PInvoke;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FrontEnd.Tests.ServiceAgents
{
    /// <summary>
    /// The patient server stand-in on its default loopback address, holding three patients added
    /// before any agent asks: Erika Exist (card C-EXIST), Nora Named, Zoe Adler.
    /// </summary>
    public class PatientServerFixture : IDisposable
    {
        /// <summary>
        /// Shared by every test of the class through IClassFixture. It is started once in the
        /// constructor and stopped in Dispose.
        /// </summary>
        public readonly global::PatientServer.PatientServer Server = new global::PatientServer.PatientServer();
        /// <summary>
        /// Ids the server returned for the seeded patients, in seeding order, so index 0 is the
        /// patient with card id C-EXIST.
        /// </summary>
        public readonly List<string> SeededIds = new List<string>();

        public PatientServerFixture()
        {
            // The server also answers automatic discovery, on a free loopback port that the gateway
            // hands out as discovery data.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                Environment.SetEnvironmentVariable("SERVICEGATEWAY_MCAST_PORT", ((IPEndPoint)probe.Client.LocalEndPoint).Port.ToString());
            // The discovery address is loopback, so discovery traffic stays on this machine.
            Environment.SetEnvironmentVariable("SERVICEGATEWAY_MCAST_IP", "127.0.0.1");
            Server.Start();
            using (var client = new HttpClient(new HttpClientHandler { UseProxy = false }))
            {
                // Each entry reads "first last birthdate cardid". Where no card id is given, the
                // trailing space still yields a fourth field. For example, "Nora Named 1975-03-04
                // ".Split(' ') gives "Nora", "Named", "1975-03-04" and "", so fields[3] is an
                // empty card id.
                foreach (var patient in new[] { "Erika Exist 1970-01-02 C-EXIST", "Nora Named 1975-03-04 ", "Zoe Adler 1990-07-08 " })
                {
                    var fields = patient.Split(' ');
                    var json = new JObject { { "FirstName", fields[0] }, { "LastName", fields[1] }, { "BirthDate", fields[2] }, { "CardId", fields[3] } };
                    // The PUT creates the patient under a fixed tenant path on port 8732. It
                    // blocks with .Result because a constructor cannot await.
                    var response = client.PutAsync("http://127.0.0.1:8732/sironaserver/api/tenants/817bb19c-95cb-40f3-9501-b7baa1d35cc5/patient",
                                                   new StringContent(json.ToString(), Encoding.UTF8, "application/json")).Result;
                    // The reply body is the stored patient as JSON, and only its Id is kept.
                    SeededIds.Add((string)JObject.Parse(response.Content.ReadAsStringAsync().Result)["Id"]);
                }
            }
        }

        public void Dispose()
        {
            // The discovery variables are cleared after the server stops, so they do not reach
            // tests in other classes.
            Server.Stop();
            Environment.SetEnvironmentVariable("SERVICEGATEWAY_MCAST_IP", null);
            Environment.SetEnvironmentVariable("SERVICEGATEWAY_MCAST_PORT", null);
        }
    }

    /// <summary>
    /// Requests go in through the native gateway stand-in to the agents the start creates; the
    /// reply is what the stand-in received.
    /// </summary>
    [Collection("NativeGateway")]
    public class ServiceAgentsTests : IClassFixture<PatientServerFixture>, IDisposable
    {
        private readonly PatientServerFixture _server;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own set of agents. This
        /// field initializer runs before the constructor.
        /// </summary>
        private readonly List<object> _agents = global::ApplicationGateway.Program.Start(new string[0]);

        public ServiceAgentsTests(PatientServerFixture server)
        {
            _server = server;
        }

        public void Dispose()
        {
            // Referencing the list here keeps it, and the agents it holds, reachable until the
            // test has finished.
            GC.KeepAlive(_agents);
        }

        /// <summary>
        /// Dispatch must return 1, and the gateway's invoke count must rise by exactly one, so the
        /// reply checked below belongs to this request. The recorded agent name must match the
        /// target. The recorded message is then deserialized by the recorded type name and must be
        /// a T, so an error reply fails a test that expects data and the other way round. A null
        /// dto is sent as an empty payload.
        /// </summary>
        private static T Request<T>(string agent, string verb, IDto dto)
        {
            var before = NativeGateway.InvokeCount();
            Assert.Equal(1, NativeGateway.Dispatch(agent, verb, dto == null ? "" : MessageSerializer.Serialize(dto, false)));
            Assert.Equal(before + 1, NativeGateway.InvokeCount());
            Assert.Equal(agent, NativeGateway.Agent);
            return Assert.IsType<T>(MessageSerializer.Deserialize(NativeGateway.Type, NativeGateway.Message, false));
        }

        /// <summary>
        /// A free loopback port for a test's own server.
        /// </summary>
        private static int FreeLoopbackPort()
        {
            // Binding a UDP socket to port 0 lets the system choose a port, which is read back
            // before the socket closes on return. The number is then used for the test's own HTTP
            // listener.
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        private static CDtoPatientData Create(string firstName, string lastName)
        {
            // The birth date is fixed. Callers pass different names, so the created patients do
            // not meet the name-plus-birth-date duplicate check that gives error 105.
            var patient = new CDtoPatientData { FirstName = firstName, LastName = lastName, BirthDate = "1980-05-17" };
            return Request<CDtoPatientData>("ServiceAgentPatientData", "Put", patient);
        }

        [Fact]
        public void ServerIsReachable()
        {
            // A Get with no payload asks whether the patient server answers.
            Assert.True(Request<CDtoEvvovikServer>("ServiceAgentSironaServer", "Get", null).IsReachable);
        }

        [Fact]
        public void DateTimeComesFromTheLocalService()
        {
            var dateTime = Request<CDtoDateTime>("ServiceAgentDateTime", "Get", null);
            // The time must fall within the last minute, and Date must be the short-date form of
            // that same DateTime in the current culture.
            Assert.InRange(dateTime.DateTime, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(dateTime.DateTime.ToShortDateString(), dateTime.Date);

            // A service that answers without Content-Length (chunked) is read as well.
            var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + FreeLoopbackPort() + "/");
            server.Start();
            try
            {
                // Only the first request is answered. SendChunked sends the JSON string body
                // without a Content-Length header.
                server.GetContextAsync().ContinueWith(request =>
                {
                    request.Result.Response.ContentType = "application/json";
                    request.Result.Response.SendChunked = true;
                    byte[] answer = Encoding.UTF8.GetBytes("\"2026-12-17T10:11:12\"");
                    request.Result.Response.OutputStream.Write(answer, 0, answer.Length);
                    request.Result.Response.Close();
                });
                // The WebService is called directly, with the out error text used as the assertion
                // message. The body "2026-12-17T10:11:12" must parse to that DateTime.
                var service = new WebService<DateTime>();
                Assert.True(service.GetWebResponseData(server.Prefixes.First() + "PatientData/DateTime", "application/xml", DateTime.Now, "Get", out string error), error);
                Assert.Equal(new DateTime(2026, 12, 17, 10, 11, 12), service.GetData());
            }
            finally
            {
                server.Close();
            }
        }

        [Fact]
        public void CreatePatientSplitsTheDoctorAndFixesTheBirthDate()
        {
            // The doctor's whole name goes into LastName. The saved record is expected to split it
            // at the first space into "Anna" and "Maria Berg".
            var patient = new CDtoPatientData { FirstName = "Max", LastName = "Create", BirthDate = "1850-01-01", CardId = "C-NEW" };
            patient.AttendingDoctor.LastName = "Anna Maria Berg";

            var saved = Request<CDtoPatientData>("ServiceAgentPatientData", "Put", patient);

            Assert.False(string.IsNullOrEmpty(saved.Id));
            Assert.Equal("Create", saved.LastName);
            Assert.Equal("Anna", saved.AttendingDoctor.FirstName);
            Assert.Equal("Maria Berg", saved.AttendingDoctor.LastName);
            // The birth date 1850-01-01 comes back as today's short date, not as sent.
            Assert.Equal(DateTime.Now.ToShortDateString(), saved.BirthDate);
        }

        [Fact]
        public void CreateRefusesAnExistingCardIdOrNameAndBirthDate()
        {
            // Error 103 is for a card id already in use (C-EXIST was seeded). Error 105 is for the
            // same first name, last name and birth date as a seeded patient, even without a card
            // id.
            Assert.Equal(103, Request<CDtoError>("ServiceAgentPatientData", "Put", new CDtoPatientData { FirstName = "Other", LastName = "Person", BirthDate = "1960-01-01", CardId = "C-EXIST" }).Id);
            Assert.Equal(105, Request<CDtoError>("ServiceAgentPatientData", "Put", new CDtoPatientData { FirstName = "Nora", LastName = "Named", BirthDate = "1975-03-04" }).Id);
        }

        [Fact]
        public void PatientById()
        {
            // The patient is created first, so the id used for the lookup surely exists.
            var created = Create("Paula", "ById");

            var found = Request<CDtoPatientData>("ServiceAgentPatientData", "Get", new CDtoPatientData { Id = created.Id });

            Assert.Equal("Paula", found.FirstName);
            Assert.Equal("ById", found.LastName);
        }

        [Fact]
        public void PatientByUnknownIdOrWithoutIdIsAnError()
        {
            // An unknown id gives error 1. A Get with no payload at all gives error 107.
            Assert.Equal(1, Request<CDtoError>("ServiceAgentPatientData", "Get", new CDtoPatientData { Id = "no-such-id" }).Id);
            Assert.Equal(107, Request<CDtoError>("ServiceAgentPatientData", "Get", null).Id);
        }

        [Fact]
        public void ChangePatientOrTheServersErrorForAnUnknownId()
        {
            var created = Create("Carl", "Change");
            created.FirstName = "Carla";

            // A Post with a known id stores the change and returns the updated record.
            Assert.Equal("Carla", Request<CDtoPatientData>("ServiceAgentPatientData", "Post", created).FirstName);

            created.Id = "no-such-id";
            // For an unknown id the server's error comes back as 102, with the id in its text.
            var error = Request<CDtoError>("ServiceAgentPatientData", "Post", created);
            Assert.Equal(102, error.Id);
            Assert.Contains("no-such-id", error.ErrorText);
        }

        [Fact]
        public void ChangeThatTheServerDoesNotAnswerInTimeIsAnError()
        {
            // A server that answers the ping and the tenant lookup, but holds every change.
            int port = FreeLoopbackPort();
            string root = "http://127.0.0.1:" + port + "/sironaserver/api";
            var server = new HttpListener();
            server.Prefixes.Add(root + "/");
            server.Start();
            var held = new List<HttpListenerContext>();
            // Runs as a background thread so it does not keep the process alive. When server.Close
            // makes GetContext throw, the loop ends in the empty catch.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = server.GetContext();
                        if (context.Request.HttpMethod == "POST")
                        {
                            held.Add(context);
                            continue;
                        }
                        byte[] answer = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath.EndsWith("/ping") ? "true" : "\"" + root + "/tenants/t\"");
                        context.Response.OutputStream.Write(answer, 0, answer.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            // Points the agents at this listener's port until finally clears the variable.
            Environment.SetEnvironmentVariable("PATIENTSERVER_PORT", port.ToString());
            try
            {
                var error = Request<CDtoError>("ServiceAgentPatientData", "Post", new CDtoPatientData { Id = "1", FirstName = "Late", LastName = "Answer" });
                // A timed-out change gives the same error 102 as an unknown id. Exactly one POST
                // reached the listener.
                Assert.Equal(102, error.Id);
                Assert.Single(held);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATIENTSERVER_PORT", null);
                server.Close();
            }
        }

        [Fact]
        public void ListPageIsSortedByName()
        {
            // The test expects page 0 of size 3 to hold the last names Adler, Exist and Named in
            // ascending order.
            var page = Request<CDtoPatientDataList>("ServiceAgentPatientDataList", "Get", new CDtoPatientHead { PageSize = 3, PageIndex = 0 });

            Assert.Equal(new[] { "Adler", "Exist", "Named" }, page.PatientDataList.Select(p => p.LastName));
        }

        [Fact]
        public void ListFilteredByCardId()
        {
            var filter = new CDtoPatientDataList();
            // With a card id in the filter, the first name is not used to match, so "Ignored" does
            // not stop the seeded patient from being found.
            filter.PatientDataList.Add(new CDtoPatientData { CardId = "C-EXIST", FirstName = "Ignored" });

            var found = Request<CDtoPatientDataList>("ServiceAgentPatientDataList", "Get", filter);

            Assert.Equal("Erika", Assert.Single(found.PatientDataList).FirstName);
        }

        [Fact]
        public void PatientManagerGivesDataDirectoryOrAvailabilityForAnEmptyPayload()
        {
            // Id of the patient with card id C-EXIST, as returned when it was seeded.
            var id = _server.SeededIds[0];
            var directory = Request<CDtoPatientManager>("ServiceAgentPatientManager", "Get", new CDtoPatientData { Id = id }).PdataDirectory;
            // The data directory is a path that ends with the id but is longer than the id alone.
            Assert.EndsWith(id, directory);
            Assert.NotEqual(id, directory);
            // An unknown id gives error 108, while a null payload asks whether the patient manager
            // is available.
            Assert.Equal(108, Request<CDtoError>("ServiceAgentPatientManager", "Get", new CDtoPatientData { Id = "no-such-id" }).Id);

            Assert.True(Request<CDtoPatientManager>("ServiceAgentPatientManager", "Get", null).IsPatientManagerAvailable);
        }

        [Fact]
        public void AutomaticDiscoveryFindsTheServer()
        {
            // With automatic mode on and the fixed port set to 1, the server can only be found
            // through the discovery data set up in the fixture.
            Environment.SetEnvironmentVariable("SERVICEGATEWAY_AUTOMODE", "1");
            // The fixed address points nowhere; only discovery can find the server.
            Environment.SetEnvironmentVariable("PATIENTSERVER_PORT", "1");
            try
            {
                Assert.True(Request<CDtoEvvovikServer>("ServiceAgentSironaServer", "Get", null).IsReachable);
                var created = Create("Ada", "Auto");
                // The patient created through the discovered address can be read back through it
                // as well.
                Assert.Equal("Ada", Request<CDtoPatientData>("ServiceAgentPatientData", "Get", new CDtoPatientData { Id = created.Id }).FirstName);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SERVICEGATEWAY_AUTOMODE", null);
                Environment.SetEnvironmentVariable("PATIENTSERVER_PORT", null);
            }
        }

        [Fact]
        public void ServerNotReachable()
        {
            // With nothing listening on port 1, reachability is false and a Put gives error 6
            // instead of data.
            Environment.SetEnvironmentVariable("PATIENTSERVER_PORT", "1");
            try
            {
                Assert.False(Request<CDtoEvvovikServer>("ServiceAgentSironaServer", "Get", null).IsReachable);
                Assert.Equal(6, Request<CDtoError>("ServiceAgentPatientData", "Put", new CDtoPatientData { FirstName = "No", LastName = "Server" }).Id);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATIENTSERVER_PORT", null);
            }
        }
    }
}
