/*
 * Receives a native patient-details message, keeps a copy of it, and raises MessageArrived with
 * the patient converted to a managed SiSPatient. Failures go to OnError.
 */
using System;
using System.Diagnostics;
using VelleVan.Consts;

namespace VelleVan
{
    public partial class SiCAPIMessageGUIPatientShowDetailsLevel2 : SiCAPIMessageHandler<SiSPatient>
    {
        public override void Post(object obj)
        {
            // Only an exact SiSPatient passes. A subclass instance fails the type test and throws
            // ArgumentException.
            if (obj.GetType() == typeof(SiSPatient))
                Post((SiSPatient)obj);
            else
                throw new ArgumentException();
        }

        protected override Delegate CreateProxy()
        {
            unsafe
            {
                return new SiCAPIMessageGUIPatientShowDetailsLevel2.MsgProxy(this.proxy);
            }
        }

        public unsafe delegate void MsgProxy(SiCRTMessageGUIPatientShowDetailsLevel2* rMessage);
        protected virtual unsafe void proxy(SiCRTMessageGUIPatientShowDetailsLevel2* rMessage)
        {
            try
            {
                // Copying first keeps m_pMessage current even if the conversion below throws; in
                // that case no event is raised.
                m_pMessage->CopyFrom(rMessage);
                SiSPatient arg = SiSPatient.FromCAPI(rMessage->GetPatient());
                this.raise_MessageArrived(arg);
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
                this.OnError(e);
            }
        }
    }
}
