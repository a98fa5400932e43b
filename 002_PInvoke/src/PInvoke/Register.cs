/*
 * Pairs a handler with a priority and a string key. PInvokeFilter filters registrations by Key and
 * sorts them by the numeric Priority, so Highest (4) runs before Lowest (0).
 */
using System;

namespace PInvoke
{
  public class Register
  {
    public enum HandlerPriority
    {
      Lowest = 0,
      BelowNormal = 1,
      Normal = 2,
      AboveNormal = 3,
      Highest = 4,
    }

    public string Key { get; set; }
    public Action<object, HandlerEventArgs> Value { get; set; }
    public HandlerPriority Priority { get; set; }

    public Register(Action<object, HandlerEventArgs> value, HandlerPriority priority, string key)
    {
      Value = value;
      Priority = priority;
      Key = key;
    }

    public Register(Action<object, HandlerEventArgs> value, HandlerPriority priority)
    {
      Value = value;
      Priority = priority;
      // The key-less constructor uses an empty key, which matches only an incoming type that is
      // itself empty.
      Key = "";
    }



  }
}
