/*
 * Serializable record of a progress update for a mill context: key, serial number, restoration ID,
 * progress value and text, and elapsed and total times.
 */
using System;

namespace VelleVan.Consts
{
    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSNewMillUpdateProgressParams
    {
        public SiCNewMillContextKey keyContext;
        public uint uiSerialNumber;
        public string sRestorationID;
        public double dProgress;
        public string sProgressInfo;
        public double dElapsedTime;
        public double dTotalTime;
        /* #PROTECTED_REGION ID(SiSNewMillUpdateProgressParams) ENABLED START */
        public SiSNewMillUpdateProgressParams()
        {
            // Numeric fields start at zero and the key at the mill-device key with index 0.
            // sRestorationID and sProgressInfo stay null.
            keyContext = new SiCNewMillContextKey(SiENewMillContextTarget.eNMCT_Mill, SiENewMillContextTargetKind.eNMCTK_MillDevice, 0);
            uiSerialNumber = 0;
            dProgress = 0;
            dElapsedTime = 0;
            dTotalTime = 0;
        }

        override public string ToString()
        {
            // Key in parentheses, then the serial number, so a fresh instance's text ends in ")
            // 0".
            return string.Format("({0}) {1}", keyContext, uiSerialNumber);
        }
        /* #PROTECTED_REGION END */
    } // SiSNewMillUpdateProgressParams
} // namespace VelleVan.Consts
