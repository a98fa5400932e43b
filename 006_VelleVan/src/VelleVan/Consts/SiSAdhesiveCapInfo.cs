/*
 * Serializable list item pairing a uint adhesive cap ID with a name; the empty constructor leaves
 * them at zero and null.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSAdhesiveCapInfo : SiSListItemInfoBase
    {
        public uint m_uiAdhesiveCapID;
        public string m_sAdhesiveCapName;

        public SiSAdhesiveCapInfo()
        {
        }
    }
}
