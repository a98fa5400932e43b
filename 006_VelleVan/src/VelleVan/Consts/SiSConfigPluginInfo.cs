/*
 * Serializable list item describing one plugin: name, version, licence, description, link, icon
 * GUID and a use state, plus nullable flags for active, download, link, start-download and
 * installed states, all left null by the empty constructor.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSConfigPluginInfo : SiSListItemInfoBase
    {
        public bool? m_bIsActive;
        public SiENotifications m_eUseState;
        public string m_sPluginName;
        public string m_sVersion;
        public string m_sLicence;
        public string m_sDescription;
        public string m_sLink;
        public string m_sIconGUID;
        public bool? m_bIsDownload;
        public bool? m_bIsLink;
        public bool? m_bStartDownload;
        public bool? m_bIsInstalled;

        public SiSConfigPluginInfo()
        {
        }
    }
}
