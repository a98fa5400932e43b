/*
 * Two serializable message records for a mill info exchange: SiSNewMillInfoParams carries what to
 * show (key, info type, title, detail, balloon flag, button mask, remember state, device type,
 * restoration ID, input) and SiSNewMillInfoResponse carries the answer (key, info type, button
 * type, remember state, result text). Both constructors start with a mill-device context key at
 * index 0 and eNMIT_Unknown. Both ToString overrides print only those two fields.
 */
using System;

namespace VelleVan.Consts
{
    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSNewMillInfoParams
    {
        public SiCNewMillContextKey keyContext;
        public ENewMillInfoType eInfo;
        public string sTitle;
        public string sDetail;
        public bool bShowBalloon;
        public uint uiButtons;
        /// <summary>
        /// Three-state value, true, false or null; the constructor leaves it null.
        /// </summary>
        public Nullable<bool> tsRemember;
        public string sRemember;
        public SiEDeviceType eDeviceType;
        public string sRestorationID;
        public string sInput;
        /* #PROTECTED_REGION ID(SiSNewMillInfoParams) ENABLED START */
        public SiSNewMillInfoParams()
        {
            // Every new instance gets this same key. sTitle, sDetail, sRemember, sRestorationID,
            // sInput and tsRemember are not set, so they stay null and readers must handle that.
            keyContext = new SiCNewMillContextKey(SiENewMillContextTarget.eNMCT_Mill, SiENewMillContextTargetKind.eNMCTK_MillDevice, 0);
            eInfo = ENewMillInfoType.eNMIT_Unknown;
            eDeviceType = SiEDeviceType.eDT_Ignore;
            bShowBalloon = false;
            uiButtons = 0;
        }

        /// <summary>
        /// Static and fixed: returns the two-character marker "&lt;&lt;", the counterpart of the
        /// "&gt;&gt;" from GetStepMenuInfoStopSequence.
        /// </summary>
        public static string GetStepMenuInfoStartSequence()
        {
            return "<<";
        }

        public static string GetStepMenuInfoStopSequence()
        {
            return ">>";
        }

        override public string ToString()
        {
            // Puts keyContext's own text in parentheses, then a space and the enum member name, so
            // a fresh instance's text ends in ") eNMIT_Unknown".
            return string.Format("({0}) {1}", keyContext, eInfo);
        }
        /* #PROTECTED_REGION END */
    } // SiSNewMillInfoParams

    /* #[[_DataType_]]# */
    [Serializable]
    public class SiSNewMillInfoResponse
    {
        public SiCNewMillContextKey keyContext;
        public ENewMillInfoType eInfo;
        public ENewMillButtonType eButtonType;
        public Nullable<bool> tsRemember;
        public string sResult;
        /* #PROTECTED_REGION ID(SiSNewMillInfoResponse) ENABLED START */
        public SiSNewMillInfoResponse()
        {
            // eButtonType stays at its enum zero value and tsRemember and sResult stay null.
            keyContext = new SiCNewMillContextKey(SiENewMillContextTarget.eNMCT_Mill, SiENewMillContextTargetKind.eNMCTK_MillDevice, 0);
            eInfo = ENewMillInfoType.eNMIT_Unknown;
        }

        override public string ToString()
        {
            return string.Format("({0}) {1}", keyContext, eInfo);
        }
        /* #PROTECTED_REGION END */
    } // SiSNewMillInfoResponse
} // namespace VelleVan.Consts
