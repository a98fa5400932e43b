/*
 * Answers a GET on the date/time channel by asking a local web service for the current date and
 * time and sending back a date-time DTO. If the request does not succeed, the DTO is still sent,
 * with its fields left as constructed.
 */
using Dto;
using PInvoke;
using System;
using HandlerPriority = PInvoke.Register.HandlerPriority;

namespace ServiceAgents
{
    public class ServiceAgentDateTime : PInvokeFilter
    {
        public ServiceAgentDateTime()
            : base(new ServiceAgentChannel(typeof(CDtoDateTime), typeof(ServiceAgentDateTime)))
        {
            Register(OnMessageReceived, HttpVerbs.Get, HandlerPriority.Highest);
        }

        private void OnMessageReceived(object sender, HandlerEventArgs e)
        {
            IDtoDateTime dti = new CDtoDateTime();

// Testrequest senden
            string result;
            var wsProxy = new WebService<DateTime>();
            // DateTime.Now is passed as the request payload for the GET call.
            var isResult = wsProxy.GetWebResponseData("http://localhost:8733/PatientData/DateTime", "application/xml", DateTime.Now, HttpVerbs.Get.ToString(), out result);
            if (isResult)
            {
                var dt = wsProxy.GetData();
                // Date and Time use the current culture's short patterns, so their text depends on
                // the machine's locale.
                dti.Date = dt.ToShortDateString();
                dti.Time = dt.ToShortTimeString();
                dti.DateTime = dt;
            }

            Send(dti);
        }
    }
}
