/*
 * Serializable list item pairing a uint multi-unit abutment ID with its name, both left at
 * default.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSMultiUnitAbutmentInfo : SiSListItemInfoBase
    {
        public uint m_uiMultiUnitAbutmentID;
        public string m_sMultiUnitAbutmentName;

        public SiSMultiUnitAbutmentInfo()
        {
        }
    }
}
