/*
 * Serializable list item for one block in a stack, carrying the manufacturer, material, block and
 * processing lists it can be chosen from along with the entered block ID, batch number and
 * per-axis blow factors. Each of those three inputs has a matching error string and nullable
 * active flag. The empty constructor sets nothing, so the floats start at 0 and strings, lists and
 * flags at null.
 */
namespace VelleVan.Consts
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class SiSStackBlockInfo : SiSListItemInfoBase
    {
        public List<SiSBlockCompanyInfo> m_ManufacturerList;
        public List<SiSMaterial> m_MaterialList;
        public List<SiSBlockInfo> m_BlockList;
        public List<SiSMaterialProcessing> m_MaterialProcessingList;
        public string m_sBlockID;
        public string m_sBatchNumber;
        /// <summary>
        /// Three floats, one each for the X, Y and Z axes, with a barcode string alongside.
        /// </summary>
        public float m_fBlowFactorX;
        public float m_fBlowFactorY;
        public float m_fBlowFactorZ;
        public string m_sBlowFactorBarcode;
        public bool? m_tsNewElement;
        public bool? m_tsEditElement;
        public string m_sID;
        public string m_sStackPath;
        public string m_sPreviewGUID;
        public string m_sErrorBlockID;
        public string m_sErrorBatchNumber;
        public string m_sErrorBlowFactor;
        public string m_sMaterialClassColorHEXRGB;
        public string m_sDate;
        public bool? m_tsBlockIDActive;
        public bool? m_tsBatchNumberActive;
        public bool? m_tsBlowFactorActive;
        public bool? m_tsUserInputComplete;
        public bool? m_tsIsCurrentBlock;
        public bool? m_tsIsEditable;
        public bool? m_tsShowFitting;
        public EBlockAttributeFlags m_eFitting;
        /// <summary>
        /// Required height as a float, with its unit as a separate string.
        /// </summary>
        public float m_fRequiredHeight;
        public string m_sBlockHeightUnit;

        public SiSStackBlockInfo()
        {
        }
    }
}
