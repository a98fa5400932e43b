using System;

namespace VelleVan.Consts
{
  /// <summary>
  /// At most one per target. TypeOrName holds either a Type or a string, depending on the
  /// constructor used, so consumers must test which one they got.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct |
    AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface,
    AllowMultiple = false)]
  public class SiCGuiModelAttribute : Attribute
  {

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="type">model type</param>
    /// <param name="parameter">model parameters</param>
    public SiCGuiModelAttribute(Type type, object parameter)
    {
      if (type == null)
      {
        throw new ArgumentNullException("type");
      }

      _typeOrName = type;
      _parameter = parameter;
    }

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="type">model type</param>
    public SiCGuiModelAttribute(Type type)
    {
      if (type == null)
      {
        throw new ArgumentNullException("type");
      }

      // Without a parameter, Parameter stays null.
      _typeOrName = type;
    }

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="typeName">model type name</param>
    /// <param name="parameter">model parameters</param>
    public SiCGuiModelAttribute(string typeName, object parameter)
    {
      if (typeName == null)
      {
        throw new ArgumentNullException("typeName");
      }

      // The name is kept as text only. Nothing here checks that it resolves to a type.
      _typeOrName = typeName;
      _parameter = parameter;
    }

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="typeName">model type name</param>
    public SiCGuiModelAttribute(string typeName)
    {
      if (typeName == null)
      {
        throw new ArgumentNullException("typeName");
      }

      _typeOrName = typeName;
    }

    /// <summary>
    /// Model type or type name
    /// </summary>
    public virtual object TypeOrName
    {
      get { return _typeOrName; }
    }

    /// <summary>
    /// Model parameter
    /// </summary>
    public virtual object Parameter
    {
      get { return _parameter; }
    }

    private object _typeOrName = null;
    private object _parameter = null;

  }
}
