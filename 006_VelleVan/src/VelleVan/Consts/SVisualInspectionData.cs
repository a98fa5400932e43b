using System;

namespace VelleVan.Consts
{
    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSCAIValueData
    {
        /// <summary>
        /// Says which of the typed fields below carry data.
        /// </summary>
        public uint uiDataTypes;
        public int iVal;
        public string sVal;
        public bool bVal;
        /// <summary>
        /// Null is a third state next to true and false.
        /// </summary>
        public Nullable<bool> tsVal;
        public double dVal;
        /* #PROTECTED_REGION ID(SiSCAIValueData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSCAIValueData

    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSCAISetValueMsgData
    {
        /// <summary>
        /// Names the visual-inspection object whose value is set.
        /// </summary>
        public ECAIValueDataObject eDataObject;
        public SiSCAIValueData ValueData;
        /* #PROTECTED_REGION ID(SiSCAISetValueMsgData) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSCAISetValueMsgData

    /* #[[_DataType_]]#*/
    [Serializable]
    public class SiSCAISetValueResponse
    {
        public ECAIValueDataObject eDataObject;
        public SiSCAIValueData ValueData;
        /* #PROTECTED_REGION ID(SiSCAISetValueResponse) ENABLED START */
        /* #PROTECTED_REGION END */
    } // SiSCAISetValueResponse
} // namespace VelleVan.Consts
