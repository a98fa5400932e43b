/*
 * Serializable list item pairing a uint one-piece scan body ID with its name.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSScanBodyOnePieceInfo : SiSListItemInfoBase
    {
        public uint m_uiScanBodyID;
        public string m_sScanBodyName;

        public SiSScanBodyOnePieceInfo()
        {
        }
    }
}
