using System;

namespace PInvoke
{
  /// <summary>
  /// MessageEventArgs beinhaltet alle Informationen, die von der ersten Methode PInvokeChannel.Receive(..) auf C#-Seite bereitgestellt wird.
  /// </summary>
  public class MessageEventArgs : EventArgs
  {
    /// <summary>
    /// Raw type name and payload exactly as the native side passed them to PInvokeChannel.Receive.
    /// </summary>
    public readonly string Type;
    public readonly string Message;

    public MessageEventArgs(string type, string message)
    {
      Type = type;
      Message = message;
    }
  }
}
