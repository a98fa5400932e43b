using System;

namespace VelleVan.Consts
{
    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSValueData
    {
        /// <summary>
        /// Says which of the value fields are meaningful; the other fields hold defaults.
        /// </summary>
        public uint uiDataTypes;
        public int iVal;
        public string sVal;
        public bool bVal;
        /* #PROTECTED_REGION ID(SiSValueData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSValueData

    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSSetValueMsgData
    {
        /// <summary>
        /// Names the object whose value is set.
        /// </summary>
        public EValueDataObject eDataObject;
        public SiSValueData ValueData;
        /* #PROTECTED_REGION ID(SiSSetValueMsgData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSSetValueMsgData

    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSSetValueResponse
    {
        /// <summary>
        /// Mirrors the set-value message so a response can echo the object and its value.
        /// </summary>
        public EValueDataObject eDataObject;
        public SiSValueData ValueData;
        /* #PROTECTED_REGION ID(SiSSetValueResponse) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSSetValueResponse
} // namespace VelleVan.Consts
