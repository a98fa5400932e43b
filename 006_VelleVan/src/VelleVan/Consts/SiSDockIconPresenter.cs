/*
 * Serializable list item for one dock icon with its position, description, nullable flags and a
 * double progress value.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSDockIconPresenter : SiSListItemInfoBase
    {
        public SiEDockIcon m_eDockIcon;
        /// <summary>
        /// Tagged with eDIP_Unknown as the ignore value for the position.
        /// </summary>
        [SiCIgnoreValue(SiEDockItemPosition.eDIP_Unknown)]
        public SiEDockItemPosition m_eDockItemPosition;
        public string m_sDescription;
        public bool? m_customBool;
        public bool? m_EnableProgress;
        public double m_dProgress;

        public SiSDockIconPresenter()
        {
        }
    }
}
