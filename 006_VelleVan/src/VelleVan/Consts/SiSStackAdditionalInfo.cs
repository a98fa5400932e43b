/*
 * Serializable list item with the order details for a stack: dentist, patient, date, order number
 * and technician strings, a user-input validity bool, and machine type and material type lists,
 * each with a nullable selection-active flag.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSStackAdditionalInfo : SiSListItemInfoBase
    {
        public string m_sDentist;
        public string m_sPatient;
        public string m_sDate;
        public string m_sOrderNr;
        public string m_sTechnician;
        public List<SiSDeviceTypeItem> m_MachineTypeList;
        public bool m_bUserInputValid;
        public bool? m_bMachineTypeSelectionActive;
        public bool? m_bMaterialTypeSelectionActive;
        public List<SiSMaterialClassMachiningProcessGroup> m_MaterialTypeList;

        public SiSStackAdditionalInfo()
        {
        }
    }
}
