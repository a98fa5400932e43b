namespace PInvoke
{
  using System.Runtime.InteropServices;

  /// <summary>
  /// Receiving method published to the native side by PInvokeChannelBind: message type (the verb)
  /// and message (DTO XML or empty), both UTF-16 as the channels' imports pass them. Returns whether
  /// a subscriber took the message.
  /// </summary>
  [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
  public delegate bool PInvokeChannelDelegate([MarshalAs(UnmanagedType.LPWStr)] string type, [MarshalAs(UnmanagedType.LPWStr)] string message);
}
