using System;

namespace VelleVan.Consts
{
    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSCAMValueData
    {
        /// <summary>
        /// Says which of the typed value fields carry data.
        /// </summary>
        public uint uiDataTypes;
        public int iVal;
        public string sVal;
        public bool bVal;
        /* #PROTECTED_REGION ID(SiSCAMValueData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSCAMValueData

    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSCAMSetValueMsgData
    {
        /// <summary>
        /// Names the mill-side object whose value is set.
        /// </summary>
        public ECAMValueDataObject eDataObject;
        public SiSCAMValueData ValueData;
        /* #PROTECTED_REGION ID(SiSCAMSetValueMsgData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSCAMSetValueMsgData

    /* #[[_DataType_]]#*/
    [Serializable]
    public class SiSCAMSetValueResponse
    {
        public ECAMValueDataObject eDataObject;
        public SiSCAMValueData ValueData;
        /* #PROTECTED_REGION ID(SiSCAMSetValueResponse) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSCAMSetValueResponse
} // namespace VelleVan.Consts
