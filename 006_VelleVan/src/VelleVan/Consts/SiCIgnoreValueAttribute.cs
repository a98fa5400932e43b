/*
 * Attribute that records which member value means ignore; SiSListItemInfoBase uses 0 and
 * eGM_Ignore.
 */
using System;

namespace VelleVan.Consts
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
    AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface,
    AllowMultiple = false)]
  public class SiCIgnoreValueAttribute : Attribute
  {
    Object _value = null;
    
    public SiCIgnoreValueAttribute(Object value)
    {
      _value = value;
    }

    public virtual Object Value
    {
      get { return _value; }
    }
  }
}
