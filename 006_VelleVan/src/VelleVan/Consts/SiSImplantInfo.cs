/*
 * Serializable list item pairing a uint implant ID with its name.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSImplantInfo : SiSListItemInfoBase
    {
        public uint m_uiImplantID;
        public string m_sImplantName;

        public SiSImplantInfo()
        {
        }
    }
}
