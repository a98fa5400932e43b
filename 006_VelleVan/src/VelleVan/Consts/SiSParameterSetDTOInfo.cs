/*
 * Serializable list item for one parameter set, linking its IDs and name to the
 * SiSConfigParametersInfo parameters it holds and the SiSParameterPresetsInfo presets offered for
 * it. Flag strings, a group type, a header icon, a preset command and nullable flags travel with
 * it; the empty constructor sets nothing, so the lists stay null until assigned.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSParameterSetDTOInfo : SiSListItemInfoBase
    {
        public int m_ParameterSetID;
        public string m_UUID;
        public int m_ParamID;
        public int m_currIndex;
        public SiEParameterGroup m_eParameterGroupType;
        public bool? m_bUseForAll;
        public string m_ParamSetName;
        public List<string> m_ParamSetFlagsList;
        public List<SiSConfigParametersInfo> m_Parameters;
        public List<SiSParameterPresetsInfo> m_Presets;
        public bool? m_bIsUseForAllVisible;
        public SiEPresetHeaderIcon m_eHeaderIcon;
        public SiEPresetCommand m_ePresetCommand;
        public bool? m_bShowPresets;
        public bool? m_bIsSelectionModeEnabled;

        public SiSParameterSetDTOInfo()
        {
        }
    }
}
