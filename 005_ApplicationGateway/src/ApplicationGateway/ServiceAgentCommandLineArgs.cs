/*
 * A filter for command-line argument messages, built on a native gateway channel with
 * CDtoCommandLineArgs and this type.
 */
using PInvoke;

namespace ApplicationGateway
{
    public class ServiceAgentCommandLineArgs : PInvokeFilter
    {
        public ServiceAgentCommandLineArgs() : base(new ApplicationGatewayChannel(typeof(Dto.CDtoCommandLineArgs),typeof(ServiceAgentCommandLineArgs)))
        {

        }
    }
}
