using Dto;
using FrontEnd.Tests.PInvoke;
using global::PInvoke;
using Xunit;

namespace FrontEnd.Tests.ApplicationGateway
{
    [Collection("NativeGateway")]
    public class StartTests
    {
        [Fact]
        public void AgentIsBoundAtTheGateway()
        {
            var agents = global::ApplicationGateway.Program.Start(new string[0]);

            // Dispatch gives 1 for a bound agent name and -1 for a name nothing was bound under.
            Assert.Equal(1, NativeGateway.Dispatch("ServiceAgentCommandLineArgs", "Get", ""));
            Assert.Equal(-1, NativeGateway.Dispatch("NoSuchAgent", "Get", ""));
            // Keeps what Start returned reachable until the asserts are done, so it is not
            // collected while native code may still call back into it.
            System.GC.KeepAlive(agents);
        }

        [Fact]
        public void StartSendsItsCommandLineToTheGateway()
        {
            var agents = global::ApplicationGateway.Program.Start(new[] { "--a", "1", "--b", "two", "--flag" });

            Assert.Equal("ServiceAgentCommandLineArgs", NativeGateway.Agent);
            Assert.Equal("Dto.CDtoCommandLineArgs", NativeGateway.Type);
            Assert.StartsWith("<CDtoCommandLineArgs ", NativeGateway.Message);
            var sent = (CDtoCommandLineArgs)MessageSerializer.Deserialize(NativeGateway.Type, NativeGateway.Message, false);
            Assert.Equal("1", sent.CommandLineArgs["a"]);
            Assert.Equal("two", sent.CommandLineArgs["b"]);
            // "--a 1 --b two --flag" parses to a:"1" and b:"two"; a switch with no value after it,
            // like --flag, maps to the empty string.
            Assert.Equal("", sent.CommandLineArgs["flag"]);
            System.GC.KeepAlive(agents);
        }
    }
}
