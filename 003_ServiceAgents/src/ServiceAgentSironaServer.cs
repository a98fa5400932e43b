/*
 * Answers GET messages on a native-backed channel with a DTO whose reachability flag comes from
 * the injected manager. The constructor builds the channel, typed by that DTO and this class, and
 * registers the handler at normal priority. The manager sits in a static field, so the most
 * recently constructed instance decides the answer for all of them.
 */
using NLog;
using PInvoke;
using Dto;

namespace ServiceAgents
{
    public class ServiceAgentSironaServer : PInvokeFilter
    {
        static ISidexisManager _sidexisManager;

        public ServiceAgentSironaServer(ISidexisManager sidexisManager)
            : base(new ServiceAgentChannel(typeof(CDtoEvvovikServer), typeof(ServiceAgentSironaServer)))
        {
            _sidexisManager = sidexisManager;
            Register(OnMessageGetReceived, HttpVerbs.Get, PInvoke.Register.HandlerPriority.Normal);
        }

        void OnMessageGetReceived(object sender, HandlerEventArgs e)
        {
            IDtoEvvovikServer sirona = new CDtoEvvovikServer();
            sirona.IsReachable = IsReachable();
            Send(sirona);
        }

        private static bool IsReachable()
        {
            return (_sidexisManager != null)
                && _sidexisManager.IsReachable();
        }
  }
}
