/*
 * Serializable list item carrying one processing mode value for a material.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSMaterialProcessing : SiSListItemInfoBase
    {
        public EProcessingMode eProcessingMode;

        public SiSMaterialProcessing()
        {
        }
    }
}
