/*
 * Two handlers for level-2 window-enable messages, one for the stack collect map and one for the
 * stack design map, built the same way. Post(object) accepts only a boxed element of its own enum.
 * proxy receives an element and a one-byte bool and forwards both to the registered MsgDelegate.
 * GetElement reads the element back from the message stored in m_pMessage, not from proxy's
 * arguments.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace VelleVan
{
  #region CAPI -> CAPIC GUI

  /********************************************************[ STACK COLLECT  LEVEL2  ]*/
  public partial class SiCAPIMessageGUIEnableWindowStackCollectLevel2 : SiCAPIMessageHandlerImpl
  {
    #region Public methods

    public override void Post(object obj)
    {
      // Exact type test: a boxed int or another enum holding the same value fails and throws
      // ArgumentException, and a null obj throws NullReferenceException from GetType before the
      // comparison.
      if (obj.GetType() == typeof(Consts.EWorkflowMessageMapLevel2StackCollect))
      {
        Post((Consts.EWorkflowMessageMapLevel2StackCollect)obj);
      }
      else
      {
        throw new ArgumentException();
      }
    }

    public unsafe Consts.EWorkflowMessageMapLevel2StackCollect GetElement()
    {
      // Takes the stored message, extracts its data and element value, and casts that value to the
      // Consts enum.
      return (Consts.EWorkflowMessageMapLevel2StackCollect)getMessageElement(getData((SiCRTMessageGUIEnableWindowStackCollectLevel2*)m_pMessage));
    }

    protected override Delegate CreateProxy()
    {
      return new MsgProxy(proxy);
    }

    public delegate void MsgDelegate(Consts.EWorkflowMessageMapLevel2StackCollect eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow);

    /// <summary>
    /// The file has no using for VelleVan.Consts, so this unqualified enum name resolves to a type
    /// other than the Consts enum; proxy casts it to the Consts enum before calling the handler.
    /// </summary>
    public delegate void MsgProxy(EWorkflowMessageMapLevel2StackCollect eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow);

    protected virtual void proxy(EWorkflowMessageMapLevel2StackCollect eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow)
    {
      try
      {
        // With no handler registered, the element and flag are dropped without any call.
        if (GetDelegate() != null)
        {
          ((MsgDelegate)GetDelegate())((Consts.EWorkflowMessageMapLevel2StackCollect)eElement, bEnableWindow);
        }
      }
      catch (Exception exc)
      {
        Debug.WriteLine(exc);
        OnError(exc);
      }
    }

    #endregion
  }

  /********************************************************[ STACK DESIGN  LEVEL2  ]*/
  public partial class SiCAPIMessageGUIEnableWindowStackDesignLevel2 : SiCAPIMessageHandlerImpl
  {
    #region Public methods

    public override void Post(object obj)
    {
      // Same exact-type rule as the collect handler, applied to the design enum.
      if (obj.GetType() == typeof(Consts.EWorkflowMessageMapLevel2StackDesign))
      {
        Post((Consts.EWorkflowMessageMapLevel2StackDesign)obj);
      }
      else
      {
        throw new ArgumentException();
      }
    }

    public unsafe Consts.EWorkflowMessageMapLevel2StackDesign GetElement()
    {
      return (Consts.EWorkflowMessageMapLevel2StackDesign)getMessageElement(getData((SiCRTMessageGUIEnableWindowStackDesignLevel2*)m_pMessage));
    }

    protected override Delegate CreateProxy()
    {
      return new MsgProxy(proxy);
    }

    public delegate void MsgDelegate(Consts.EWorkflowMessageMapLevel2StackDesign eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow);

    public delegate void MsgProxy(EWorkflowMessageMapLevel2StackDesign eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow);

    protected virtual void proxy(EWorkflowMessageMapLevel2StackDesign eElement, [MarshalAs(UnmanagedType.U1)] bool bEnableWindow)
    {
      try
      {
        if (GetDelegate() != null)
        {
          ((MsgDelegate)GetDelegate())((Consts.EWorkflowMessageMapLevel2StackDesign)eElement, bEnableWindow);
        }
      }
      catch (Exception exc)
      {
        Debug.WriteLine(exc);
        OnError(exc);
      }
    }

    #endregion
  }

  #endregion
}
