/*
 * Serializable record of the subsystem to activate and an optional case-open state.
 */
using System;

namespace VelleVan.Consts
{
  [Serializable()]
  public class SiSActivateSubsystemLevel1Data
  {
    public ESubsystemMap m_eActiveSubsystem;
    public Nullable<bool> m_bIsCaseOpen;
  }
}
