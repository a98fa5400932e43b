/*
 * Supplies the ignore and control-sequence marker strings, both as instance fields and through
 * static helpers that compare or return the same literals.
 */
using System;

namespace VelleVan.Consts
{
  public class SiSStringTemplates
  {
    ////////////////////////////////////////////////////////////////////////////
    public SiSStringTemplates()
    {
      // The literals are repeated in each static helper, so assigning new values to these public
      // fields does not change what the helpers match.
      ignore = "##ignore##";
      controlSequence = "##CTRL##";
    }
    ////////////////////////////////////////////////////////////////////////////
    /*** MEMBERS ***/
    public String ignore;
    public String controlSequence;

    ////////////////////////////////////////////////////////////////////////////
    public static bool IsIgnore(String str)
    {
      // Ordinal, case-sensitive comparison; null returns false.
      return "##ignore##" == str;
    }
    ////////////////////////////////////////////////////////////////////////////
    public static bool IsControlSequence(String ctrl)
    {
      return "##CTRL##" == ctrl;
    }

    ////////////////////////////////////////////////////////////////////////////
    public static String GetControlSequence()
    {
      return "##CTRL##";
    }

    ////////////////////////////////////////////////////////////////////////////
    public static String GetIgnore()
    {
      return "##ignore##";
    }

    ////////////////////////////////////////////////////////////////////////////
    public static String StripIgnore(String str)
    {
      String empty = "";
      // Only the exact marker becomes empty; any other input, null included, is returned
      // unchanged.
      return "##ignore##" == str ? empty : str;
    }
  }
}
