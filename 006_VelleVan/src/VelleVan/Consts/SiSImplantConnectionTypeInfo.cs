/*
 * Serializable list item carrying a single implant connection type value.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSImplantConnectionTypeInfo : SiSListItemInfoBase
    {
        public EImplantConnection m_eImplantConnectionType;

        public SiSImplantConnectionTypeInfo()
        {
        }
    }
}
