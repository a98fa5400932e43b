/*
 * Serializable value for one text argument, flagged as either literal text or a resource key.
 */
namespace VelleVan.Consts
{
    using System;

    [Serializable]
    public class SiSArgumentData
    {
        public string m_sValue;
        public bool m_bIsResourceKey;

        /// <summary>
        /// Starts with the shared "##ignore##" sentinel and the literal-text flag.
        /// </summary>
        public SiSArgumentData()
        {
            this.m_sValue = "##ignore##";
            this.m_bIsResourceKey = false;
        }

        /// <summary>
        /// A new instance prints as "SiSArgumentData: ##ignore##, IsResourceKey=False".
        /// </summary>
        public override string ToString()
        {
            return string.Format("SiSArgumentData: {0}, IsResourceKey={1}", this.m_sValue, this.m_bIsResourceKey);
        }
    }
}
