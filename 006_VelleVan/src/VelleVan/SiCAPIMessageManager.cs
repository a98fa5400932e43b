/*
 * Process-wide registry that creates one message handler per handler type on demand and forwards
 * Post and Send calls to messages. The static initializer builds the singleton instance, and
 * InitInstance marks it initialized once. GetHandler creates handlers or returns cached ones.
 * ExitInstance unregisters the callbacks of every cached handler but keeps the handlers in the
 * dictionary. Dispose runs only the empty Cleanup and does not touch handlers.
 */
using System;
using System.Collections.Generic;

namespace VelleVan
{
  public sealed class SiCAPIMessageManager : IDisposable
  {
    protected bool m_bInited;
    protected readonly Dictionary<Type, SiCAPIMessageHandlerBase> m_dictHandlers;

    // singleton idiom
    private static readonly SiCAPIMessageManager instance = new SiCAPIMessageManager();

    /// <summary>
    /// singleton idiom
    /// </summary>
    public static SiCAPIMessageManager Instance
    {
      get { return instance; }
    }

    /// <summary>
    /// ctor.
    /// </summary>
    private SiCAPIMessageManager()
    {
      m_bInited = false;
      m_dictHandlers = new Dictionary<Type, SiCAPIMessageHandlerBase>();
    }

    /// <summary>
    /// dtor.
    /// </summary>
    private void Dtor()
    {
      Cleanup();
    }

    /// <summary>
    /// Cleanup.
    /// </summary>
    private void Cleanup()
    {
    }

    /// <summary>
    /// Initialize.
    /// </summary>
    public bool InitInstance()
    {
      // m_bInited is never reset, so only the first call returns true, even after ExitInstance.
      if (m_bInited) return false; // cannot reinit...
      m_bInited = true;
      return true;
    }

    /// <summary>
    /// Exit Instance.
    /// </summary>
    public void ExitInstance()
    {
      UnregisterHandlers();
    }

    /// <summary>
    /// Is Initalized?
    /// </summary>
    public bool IsInited()
    {
      return m_bInited;
    }

    /// <summary>
    /// Post the message to target
    /// </summary>
    /// <param name="msg"></param>
    public void Post(SiCAPIMessageBase msg)
    {
      if (msg != null) msg.Post();
    }

    public void Send(SiCAPIMessageBase msg)
    {
      if (msg != null) msg.Send();
    }

    public void Send(object actionObject)
    {
      // IsSubclassOf excludes the base type itself; null and other objects are ignored without
      // error.
      if ((actionObject != null) && (actionObject.GetType().IsSubclassOf(typeof(SiCAPIMessageBase))))
      {
        SiCAPIMessageBase action = (SiCAPIMessageBase)actionObject;
        if (action != null) action.Send();
      }
    }

    public bool AddHandler(Type type)
    {
      // A null type throws ArgumentNullException from the dictionary; a duplicate type throws
      // ArgumentException.
      if (m_dictHandlers.ContainsKey(type))
      {
        throw new ArgumentException("SiCAPIMessageManager::AddHandler() Handler already added !", type.ToString());  // already in
      }
      // Needs a public parameterless constructor; this method does not check the type, so a type
      // that is not a handler fails the cast with InvalidCastException.
      SiCAPIMessageHandlerBase handler = (SiCAPIMessageHandlerBase)Activator.CreateInstance(type);

      m_dictHandlers.Add(type, handler);

      return true;
    }

    public SiCAPIMessageHandlerBase GetHandler(Type type)
    {
      SiCAPIMessageHandlerBase value = null;

      // Checking here first keeps non-handler types out of AddHandler; e.g. the first
      // GetHandler(typeof(H)) creates H, and later calls return that same instance.
      if (!type.IsSubclassOf(typeof(SiCAPIMessageHandlerBase)))
      {
        throw new ArgumentException("SiCAPIMessageManager::GetHandler() Invalid type !", type.ToString());  // unkowned type !!
      }
      else if (!m_dictHandlers.ContainsKey(type))
      {
        this.AddHandler(type);  // new created ...
      }

      value = null;

      // take it 
      if (m_dictHandlers.TryGetValue(type, out value))
      {
        return value;
      }
      else
      {
        throw new ArgumentException("SiCAPIMessageManager::GetHandler() Handler not found !", type.ToString());  // not found
      }

    }

    protected void UnregisterHandlers()
    {

      foreach (KeyValuePair<Type, SiCAPIMessageHandlerBase> pair in m_dictHandlers)
      {
        // Handlers stay cached afterwards, so GetHandler returns the same unregistered instances.
        pair.Value.UnregisterAll();
      }
    }

    /// <summary>
    /// Dispose.
    /// </summary>
    /// <param name="disposing"></param>
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected void Dispose(bool disposing)
    {
      if (disposing)
      {
        Cleanup();
      }
      else
      {
        Cleanup();
      }
    }

    /// <summary>
    /// Dispose.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }

}
