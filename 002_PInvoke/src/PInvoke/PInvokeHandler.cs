/*
 * PInvokeHandler turns each Send call into a MessageSend event carrying the DTO in a
 * HandlerEventArgs. With no subscriber, the item is silently dropped. HandlerEventArgs<T> is the
 * same wrapper for any value type.
 */
using System;

namespace PInvoke
{
  using System;
  using NLog;

  /// <summary>
  /// Handles messages from C++ - Client
  /// </summary>
  public interface IPInvokeHandler
  {
    /// <summary>
    /// Send a message to C++-Client
    /// </summary>
    /// <param name="item"></param>
    void Send(Dto.IDto item);

    event EventHandler<HandlerEventArgs> MessageSend;
  }

  public class HandlerEventArgs : EventArgs
  {
    public Dto.IDto Value;
    public HandlerEventArgs(Dto.IDto value)
    {
      Value = value;
    }
  }

  public class HandlerEventArgs<T> : EventArgs
  {
    public T Value;
    public HandlerEventArgs(T value)
    {
      Value = value;
    }
  }

  public class PInvokeHandler : IPInvokeHandler
  {
    public void Send(Dto.IDto item)
    {
      // Copying the event into a local keeps a concurrent unsubscribe between the null check and
      // the call from leaving a null delegate.
      var messageSend = MessageSend;
      if (messageSend != null)
        messageSend(this, new HandlerEventArgs(item));
    }

    public event EventHandler<HandlerEventArgs> MessageSend;
  }
}
