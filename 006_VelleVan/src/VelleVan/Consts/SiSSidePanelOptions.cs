/*
 * Serializable layout options for a side panel: default and forced docking states and floating
 * positions, nullable permission flags, force open and close switches, a sort index, and header
 * and icon resource keys with argument lists of SiSArgumentData.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSSidePanelOptions
    {
        public SiESidePanelDockingState m_eDefaultDockingState;
        public SiESidePanelDockingState m_eForcedDockingState;
        public int m_iDefaultFloatingPositionX;
        public int m_iDefaultFloatingPositionY;
        public int m_iForcedFloatingPositionX;
        public int m_iForcedFloatingPositionY;
        public bool? m_tsCanBeClosed;
        public bool? m_tsCanBeDocked;
        public bool? m_tsCanBeMoved;
        public bool? m_tsCanBeMovedOutsideMainWindow;
        public bool m_bForceOpen;
        public bool m_bForceClose;
        public int m_iSortIndex;
        public string m_sHeaderResourceKey;
        public List<SiSArgumentData> m_aHeaderResourceKeyArguments;
        public List<SiSArgumentData> m_aHeaderArguments;
        public string m_sIconResourceKey;
        public List<SiSArgumentData> m_aIconResourceKeyArguments;

        /// <summary>
        /// Positions and sort index start at -1, docking states at eSPDS_Ignore, and both resource
        /// keys at the "##ignore##" sentinel used by other classes here; the force switches are
        /// false, and the argument lists and permission flags stay null.
        /// </summary>
        public SiSSidePanelOptions()
        {
            this.m_eDefaultDockingState = SiESidePanelDockingState.eSPDS_Ignore;
            this.m_eForcedDockingState = SiESidePanelDockingState.eSPDS_Ignore;
            this.m_iDefaultFloatingPositionX = -1;
            this.m_iDefaultFloatingPositionY = -1;
            this.m_iForcedFloatingPositionX = -1;
            this.m_iForcedFloatingPositionY = -1;
            this.m_bForceOpen = false;
            this.m_bForceClose = false;
            // One local holds the sentinel, so both keys receive the same string.
            string str = "##ignore##";
            this.m_sHeaderResourceKey = str;
            this.m_sIconResourceKey = str;
            this.m_iSortIndex = -1;
        }
    }
}
