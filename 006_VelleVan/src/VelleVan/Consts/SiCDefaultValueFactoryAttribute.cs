/*
 * Extends DefaultValueAttribute so the default is built on demand from a type plus an optional
 * invariant-culture string. The resolved Type or TypeConverter is cached in the base value, so
 * later reads skip that work.
 */
using System;
using System.ComponentModel;

namespace VelleVan.Consts
{
  // attribute to avoid nulls in properties of type object ...
  public class SiCDefaultValueFactoryAttribute : DefaultValueAttribute
  {
    String _value = null;
    public SiCDefaultValueFactoryAttribute(Type type, String value)
      : base(type)
    {

      if (type == null)
      {
        throw new ArgumentNullException("type");
      }
      _value = value;
    }

    /// <summary>
    /// Resolving the type name waits until the first Value read, where an unknown name throws.
    /// </summary>
    public SiCDefaultValueFactoryAttribute(String typeName, String value)
      : base(typeName)
    {

      if (typeName == null)
      {
        throw new ArgumentNullException("typeName");
      }
      _value = value;
    }

    public override object Value
    {
      get
      {
        Type type;
        TypeConverter converter;
        object value = base.Value;

        // A converter is stored only after an earlier read with a non-null string; e.g.
        // (typeof(int), "5") yields 5 through the Type branch, then 5 again through this branch.
        if (typeof(TypeConverter).IsAssignableFrom(value.GetType()))
        {
          converter = value as TypeConverter;
          return converter.ConvertFromInvariantString(_value);
        }
        else
        {
          if (typeof(Type).IsAssignableFrom(value.GetType()))
          {
            type = value as Type;
          }
          else
          {
            type = Type.GetType((String)value, true);
            base.SetValue(type);
          }

          if (_value != null)
          {

            converter = TypeDescriptor.GetConverter(type);
            base.SetValue(converter);     // an object of type TypeConverter

            return converter.ConvertFromInvariantString(_value);
          }
          else
          {
            // With no string, every read creates a new instance, so callers never share one
            // default object.
            return Activator.CreateInstance(type);
          }
        }
      }
    }

  }
}
