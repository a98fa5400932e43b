// Stand-in for the native CAD core's message dispatcher (outside code that can't be had). It keeps
// the callback each GUI handler registers per native message, calls it with a message built in
// unmanaged memory, and records what the GUI posts or sends back.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SiVControl;

/// <summary>One message the GUI handed to the core.</summary>
public class SiCRTPostedMessage
{
    public string Message;
    public bool IsSend;
    public int Element;
    public object Data;

    public override string ToString()
    {
        return string.Format("{0} {1} {2}", IsSend ? "Send" : "Post", Message, Data ?? Element);
    }
}

public static unsafe class SiCRTMessageCore
{
    /// <summary>Bytes of a handler's message copy; every SiCRTMessage struct fits.</summary>
    public const int MessageCapacity = 1024;

    private static readonly object s_Lock = new object();
    private static readonly List<string> s_Names = new List<string>();
    private static readonly Dictionary<string, IntPtr> s_Callbacks = new Dictionary<string, IntPtr>();

    /// <summary>Everything posted or sent by the GUI, oldest first.</summary>
    public static readonly List<SiCRTPostedMessage> Posted = new List<SiCRTPostedMessage>();

    public static int GetMessageId(string sMessage)
    {
        lock (s_Lock)
        {
            int index = s_Names.IndexOf(sMessage);
            if (index < 0)
            {
                s_Names.Add(sMessage);
                index = s_Names.Count - 1;
            }
            return index + 1;
        }
    }

    public static string GetMessageName(int nId)
    {
        lock (s_Lock)
        {
            return (nId > 0 && nId <= s_Names.Count) ? s_Names[nId - 1] : null;
        }
    }

    /// <summary>A zeroed message of the given kind, MessageCapacity bytes long.</summary>
    public static SiCRTMessageBase* CreateMessage(string sMessage)
    {
        SiCRTMessageBase* pMessage = (SiCRTMessageBase*)Marshal.AllocHGlobal(MessageCapacity);
        for (int i = 0; i < MessageCapacity; i++) ((byte*)pMessage)[i] = 0;
        pMessage->m_nId = GetMessageId(sMessage);
        pMessage->m_nSize = sizeof(SiCRTMessageBase);
        return pMessage;
    }

    public static void DeleteMessage(SiCRTMessageBase* pMessage)
    {
        Marshal.FreeHGlobal((IntPtr)pMessage);
    }

    public static bool RegisterCallback(string sMessage, IntPtr pfnCallback)
    {
        if (pfnCallback == IntPtr.Zero) return false;
        lock (s_Lock)
        {
            s_Callbacks[sMessage] = pfnCallback;
        }
        return true;
    }

    public static void UnregisterCallback(string sMessage, IntPtr pfnCallback)
    {
        lock (s_Lock)
        {
            IntPtr current;
            if (s_Callbacks.TryGetValue(sMessage, out current) && current == pfnCallback)
            {
                s_Callbacks.Remove(sMessage);
            }
        }
    }

    public static IntPtr GetCallback(string sMessage)
    {
        lock (s_Lock)
        {
            IntPtr pfn;
            return s_Callbacks.TryGetValue(sMessage, out pfn) ? pfn : IntPtr.Zero;
        }
    }

    /// <summary>
    /// Copies the message into unmanaged memory and calls the callback registered for its type
    /// name with its address. False when no callback is registered.
    /// </summary>
    public static bool Deliver<TMsg>(TMsg message) where TMsg : unmanaged
    {
        string sMessage = typeof(TMsg).Name;
        IntPtr pfn = GetCallback(sMessage);
        if (pfn == IntPtr.Zero) return false;

        TMsg* pMessage = (TMsg*)Marshal.AllocHGlobal(sizeof(TMsg));
        try
        {
            *pMessage = message;
            ((SiCRTMessageBase*)pMessage)->m_nId = GetMessageId(sMessage);
            ((SiCRTMessageBase*)pMessage)->m_nSize = sizeof(TMsg);
            ((delegate* unmanaged[Cdecl]<TMsg*, void>)pfn)(pMessage);
        }
        finally
        {
            Marshal.FreeHGlobal((IntPtr)pMessage);
        }
        return true;
    }

    /// <summary>Calls an enable-window callback (element, enable).</summary>
    public static bool DeliverEnableWindow(string sMessage, int eElement, bool bEnableWindow)
    {
        IntPtr pfn = GetCallback(sMessage);
        if (pfn == IntPtr.Zero) return false;
        ((delegate* unmanaged[Cdecl]<int, byte, void>)pfn)(eElement, bEnableWindow ? (byte)1 : (byte)0);
        return true;
    }

    /// <summary>Calls an enable-window callback (element, enable, visible).</summary>
    public static bool DeliverEnableWindow(string sMessage, int eElement, bool bEnableWindow, bool bIsVisible)
    {
        IntPtr pfn = GetCallback(sMessage);
        if (pfn == IntPtr.Zero) return false;
        ((delegate* unmanaged[Cdecl]<int, byte, byte, void>)pfn)(eElement, bEnableWindow ? (byte)1 : (byte)0, bIsVisible ? (byte)1 : (byte)0);
        return true;
    }

    public static void Post(SiCRTMessageBase* pMessage, bool bSend)
    {
        Record(new SiCRTPostedMessage { Message = GetMessageName(pMessage->m_nId), IsSend = bSend, Element = pMessage->m_eElement });
    }

    public static void Post(string sMessage, object data)
    {
        Record(new SiCRTPostedMessage { Message = sMessage, Data = data });
    }

    public static void Send(string sMessage, object data)
    {
        Record(new SiCRTPostedMessage { Message = sMessage, IsSend = true, Data = data });
    }

    private static void Record(SiCRTPostedMessage posted)
    {
        lock (s_Lock)
        {
            Posted.Add(posted);
        }
    }
}
