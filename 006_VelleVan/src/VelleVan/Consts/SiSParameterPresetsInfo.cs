/*
 * Serializable list item for one parameter preset: an int ID, a UUID string, header and
 * description, and nullable flags for factory, default, editable, new-enabled, renaming and
 * created states.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSParameterPresetsInfo : SiSListItemInfoBase
    {
        public int m_PresetID;
        public string m_UUID;
        public string m_sHeader;
        public string m_sDescription;
        public bool? m_bIsFactory;
        public bool? m_bIsDefault;
        public bool? m_bIsEditable;
        public bool? m_bNewEnabled;
        public bool? m_bIsUnderRenaming;
        public bool? m_bIsCreated;

        public SiSParameterPresetsInfo()
        {
        }
    }
}
