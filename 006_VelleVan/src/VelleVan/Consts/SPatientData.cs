/*
 * Serializable pair of a numeric ID and a name for a patient.
 */
using System;

namespace VelleVan.Consts
{
  [Serializable()]
  public class SPatientData
  {
    public Int32 nID;
    public String sName;
  }
}
