/*
 * Serializable pairing of a reconstruction plan value with a float time scale.
 */
using System;

namespace VelleVan.Consts
{
  [Serializable()]
  public class SiSReconstructionPlan
  {
    // member 
    public ECAIReconstructionPlan m_eReconstructionPlan;
    public float m_fScaleTime;
  }
}
