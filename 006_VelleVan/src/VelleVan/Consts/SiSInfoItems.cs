/*
 * Declares serializable data classes. Most derive from SiSListItemInfoBase and add nothing, a few
 * stand alone, and two add fields. SiSPatient alone converts from native memory: FromCAPI copies
 * three text fields out of a native patient record into managed strings.
 */
using System;

namespace VelleVan.Consts
{
    // Contracts the messages and selection lists carry; they hold only the members their users read
    // or set.

    [Serializable()] public class SiSAddDeviceInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSBagelItemInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSCaseInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSConfigDeviceInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSDeviceConfigurationMCXL : SiSListItemInfoBase { }
    [Serializable()] public class SiSDeviceTypeItem : SiSListItemInfoBase { }
    [Serializable()] public class SiSKeyValuePair : SiSListItemInfoBase { }
    [Serializable()] public class SiSMaterialClassInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSMaterialClassMachiningProcessGroup : SiSListItemInfoBase { }
    /// <summary>
    /// SiSRangeInfo has no base class, like SiSDeviceChangeData and the two message data classes
    /// below, so it lacks SiSListItemInfoBase's members.
    /// </summary>
    [Serializable()] public class SiSRangeInfo { }
    [Serializable()] public class SiSRestorationElementSelectionInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSScanbodyTypeInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSShadeColorInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSShadeGroupInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSShadeGuideInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSSidePanelItemInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSStackOrderInfo : SiSListItemInfoBase { }
    [Serializable()] public class SiSDeviceChangeData { }
    [Serializable()] public class SiSMessageGUIMarginJawData { }
    /// <summary>
    /// Module1.ToManagedMenuData returns a new, empty instance of this for any non-null reply.
    /// </summary>
    [Serializable()] public class SiSMessageGUIMenuData { }

    [Serializable()]
    public class SiSNewMillSelectionListButton : SiSListItemInfoBase
    {
        /// <summary>
        /// A new button holds eNMSBT_None here, the 0 member.
        /// </summary>
        public SiENewMillSelectionListButtonType eButtonType;
    }

    /// <summary>
    /// Patient shown by the CAPI; FromCAPI copies the native patient record.
    /// </summary>
    [Serializable()]
    public class SiSPatient : SiSListItemInfoBase
    {
        public string m_sPatientID;
        public string m_sLastName;
        public string m_sFirstName;

        public static unsafe SiSPatient FromCAPI(SiSCAPIPatient* pPatient)
        {
            // A null native record gives null, not an empty patient.
            if (pPatient == null) return null;
            SiSPatient patient = new SiSPatient();
            // new string copies the native text up to its terminating null character, so the
            // managed patient stays valid after the native record is freed.
            patient.m_sPatientID = new string(pPatient->m_sPatientID);
            patient.m_sLastName = new string(pPatient->m_sLastName);
            patient.m_sFirstName = new string(pPatient->m_sFirstName);
            return patient;
        }
    }
}
