/*
 * Serializable list item carrying one base plate type; SiSCaseDetailsRestorationElementInfo uses
 * it for its base plate choice.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSModelGenBasePlateInfo : SiSListItemInfoBase
    {
        public SiEInterfaceModelGenBaseplate m_ePlateType;

        public SiSModelGenBasePlateInfo()
        {
        }
    }
}
