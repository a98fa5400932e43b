/*
 * Registers a GET handler on the status channel whose body does nothing, so the handler itself
 * sends no DTO.
 */
using Dto;
using PInvoke;
using HandlerPriority = PInvoke.Register.HandlerPriority;

namespace ServiceAgents
{
    public class ServiceAgentStatus : PInvokeFilter
    {
        public ServiceAgentStatus()
            : base(new ServiceAgentChannel(typeof(CDtoStatus), typeof(ServiceAgentStatus)))
        {
            Register(OnMessageGetReceived, HttpVerbs.Get, HandlerPriority.Highest);
        }
        
        private void OnMessageGetReceived(object sender, HandlerEventArgs e)
        {
        }
    }
}
