/*
 * Serializable list item for one block shade color: its ID, the ID of its shade group, a name and
 * a hex RGB string, all left at default by the empty constructor.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSBlockShadeColorInfo : SiSListItemInfoBase
    {
        public uint m_uiShadeColorID;
        public uint m_uiShadeGroupID;
        public string m_ShadeColorName;
        public string m_ShadeColorHEXRGB;

        public SiSBlockShadeColorInfo()
        {
        }
    }
}
