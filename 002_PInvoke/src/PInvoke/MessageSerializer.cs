namespace PInvoke
{
  using System;
  using System.IO;
  using System.Linq;
  using System.Xml;
  using System.Xml.Serialization;

  /// <summary>
  /// Turns DTOs into the XML exchanged with the native side and back. The root element is the DTO's
  /// class name followed by the serializer's xmlns attributes, which PInvokeFilter.ReceiveData reads
  /// the type from.
  /// </summary>
  public static class MessageSerializer
  {
    public static string Serialize(Dto.IDto value, bool formatted)
    {
      var settings = new XmlWriterSettings { OmitXmlDeclaration = true, Indent = formatted };
      using (var text = new StringWriter())
      {
        using (var writer = XmlWriter.Create(text, settings))
          new XmlSerializer(value.GetType()).Serialize(writer, value);
        return text.ToString();
      }
    }

    /// <summary>
    /// typeName is the full name such as "Dto.CDtoStatus", found in whichever loaded assembly holds
    /// it. An empty message gives null.
    /// </summary>
    public static Dto.IDto Deserialize(string typeName, string message, bool formatted)
    {
      if (string.IsNullOrEmpty(message))
        return null;

      var type = AppDomain.CurrentDomain.GetAssemblies()
                          .Select(a => a.GetType(typeName))
                          .FirstOrDefault(t => t != null);
      if (type == null)
        throw new InvalidOperationException("Unbekannter Nachrichtentyp " + typeName);

      using (var reader = new StringReader(message))
        return (Dto.IDto)new XmlSerializer(type).Deserialize(reader);
    }
  }
}
