/*
 * Connects a PInvokeChannel to a list of registered message handlers in both directions. On the
 * way out, Send gives a DTO to a PInvokeHandler, whose MessageSend event reaches SendMessage; that
 * serializes the DTO with MessageSerializer and passes the text to the channel. On the way in, the
 * channel's Receive raises EventQueue, and ReceiveData deserializes the text into ReceiveDtoData
 * and calls the matching handlers, highest priority first. The constructor wires both paths and
 * the finalizer undoes the subscriptions and disposes the channel.
 */
namespace PInvoke
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using NLog;

  public abstract class PInvokeFilter
  {
    #region Public Types

    /// <summary>
    /// Enumerates commands, which can serve via the filter
    /// </summary>
    public enum HttpVerbs
    {
      Get     = 0,
      Delete  = 1,
      Post    = 2,
      Put     = 3
    }
    #endregion Public Types

    /// <summary>
    /// Constructor baut im Konstruktor der übergeordneten Klasse eine Server-Client-Verbindung auf
    /// </summary>
    protected PInvokeFilter(PInvokeChannel invokeChannel)
    {
      Log = LogManager.GetLogger(GetType().FullName);
      // SetPInvokeChannel dereferences invokeChannel at once, so a null channel makes this
      // constructor throw.
      SetPInvokeHandler();
      SetPInvokeChannel(invokeChannel);
    }

    /// <summary>
    /// Destructor
    /// </summary>
    ~PInvokeFilter()
    {
      if (_pinvokeChannel != null)
      {
        _pinvokeChannel.EventQueue -= new PInvokeChannel.MessageQueueHandler(ReceiveData);
        _pinvokeChannel.Dispose();
      }
      if (_pinvokeHandler != null)
        _pinvokeHandler.MessageSend -= OnPInvokeHandlerMessageSend;
    }

    /// <summary>
    /// List of HttpHandlers
    /// </summary>
    private readonly IList<Register> _listRegisterHandlers = new List<Register>();

    #region Properties

    /// <summary>
    /// PInvokeHandler
    /// </summary>
    public IPInvokeHandler Handler
    {
      get { return _pinvokeHandler; }
    }

    /// <summary>
    /// Logger
    /// </summary>
    public Logger Log { get; private set; }

    #endregion Properties

    /// <summary>
    /// Send a message to C++-Client
    /// </summary>
    /// <param name="value"></param>
    public void Send(Dto.IDto value)
    {
      _pinvokeHandler.Send(value);
    }

    /// <summary>
    /// Initialisierung des Filters
    /// </summary>
    public void Init()
    {
      Log.Trace("Registriere " + this + "..." );
      
    }


    /// <summary>
    /// <para>Registration of an handler with additional HttpVerbs. </para>
    /// <para>HttpVerbs set the message key.</para>
    /// </summary>
    protected void Register(Action<object, HandlerEventArgs> messageHandlerReceived, HttpVerbs httpVerbs, Register.HandlerPriority priority = PInvoke.Register.HandlerPriority.Normal)
    {
      // The verb name, e.g. "Post", becomes the key matched against the incoming message type.
      _listRegisterHandlers.Add(new Register(messageHandlerReceived, priority, httpVerbs.ToString()));
    }

    /// <summary>
    /// <para>Registration of an handler with an empty message key.</para>
    /// </summary>
    public void Register(Action<object, HandlerEventArgs> messageHandlerReceived, Register.HandlerPriority priority = PInvoke.Register.HandlerPriority.Normal)
    {
      _listRegisterHandlers.Add(new Register(messageHandlerReceived, priority));
    }


    #region PInvokeHandler

    private PInvokeChannel _pinvokeChannel;
    /// <summary>
    /// Holds the delegate passed to PInvokeChannelBind, keeping it referenced for as long as the
    /// filter lives.
    /// </summary>
    private PInvokeChannelDelegate _serviceAgentDelegate;
    private IPInvokeHandler _pinvokeHandler;

    private void SetPInvokeHandler()
    {
      _pinvokeHandler = new PInvokeHandler();
      _pinvokeHandler.MessageSend += OnPInvokeHandlerMessageSend;
    }

    private void SetPInvokeChannel(PInvokeChannel invokeChannel)
    {
      _pinvokeChannel = invokeChannel;
      _serviceAgentDelegate = new PInvokeChannelDelegate(_pinvokeChannel.Receive);
      // GetInstance binds the channel's own Receive under AgentName and stores the outcome in
      // IsBinded. ReceiveData is subscribed only afterwards.
      _pinvokeChannel.GetInstance(_serviceAgentDelegate);
      _pinvokeChannel.EventQueue += ReceiveData;
    }

    private void OnPInvokeHandlerMessageSend(object sender, HandlerEventArgs e)
    {
      SendMessage(e.Value);
    }

    private void SendMessage(Dto.IDto value)
    {
      // An unbound channel drops the DTO after logging; nothing is queued or retried.
      if (!_pinvokeChannel.IsBinded)
      {
        Log.Fatal("Nachricht kann nicht versendet werden (PInvokechannel nicht verbunden), " + value);
        return;
      }

      string serializedMessage = MessageSerializer.Serialize(value, false);
      _pinvokeChannel.SendMessage(serializedMessage, value);
      Log.Trace("Nachricht wurde versendet" + value);
    }
    
    #endregion PInvokeHandler

    private void ReceiveData(object sender, MessageEventArgs e)
    {
      try
      {
        // The default type name is the channel's MessageType, for example Dto.CDtoStatus for a
        // channel built from that type.
        var messageName = _pinvokeChannel.MessageType;
        // let another Dto-Type be used:
        if (e.Type != messageName)
        {
          // When the incoming type differs, the name is cut from the message text, from the first
          // CDto up to the next space: text beginning <CDtoStatus xmlns=... yields Dto.CDtoStatus.
          // If no space follows, Substring gets a negative length and throws, and the outer catch
          // logs it.
          int startOftype = e.Message.IndexOf("CDto", StringComparison.Ordinal);
          if (startOftype != -1)
          {
            int endOfType = e.Message.IndexOf(" ",startOftype, StringComparison.Ordinal);
            messageName = "Dto." + e.Message.Substring(startOftype, endOfType - startOftype);
          }
        }

        ReceiveDtoData = MessageSerializer.Deserialize(messageName, e.Message, false);
        
        IEnumerable<Register> handlers;
        // A name containing Dto. selects only registrations whose Key equals e.Type, such as a
        // verb name like Post or the empty key. Any other name calls every registration regardless
        // of key.
        if (messageName.Contains("Dto."))
        {
          // OrderBy is stable and Reverse flips the whole sequence, so with A Normal, B Highest
          // and C Normal registered in that order, the calls run B, C, A; among equal priorities
          // the later registration runs first.
          handlers = _listRegisterHandlers.Where(s => s.Key == e.Type).OrderBy(s => s.Priority).Reverse();
        }
        else
        {
          handlers = _listRegisterHandlers.OrderBy(s => s.Priority).Reverse();
        }

        try
        {
          // Each handler gets its own boxed priority as the sender argument. An exception from one
          // handler ends the loop, so the handlers after it are skipped for that message.
          foreach (var reg in handlers)
            reg.Value(reg.Priority, new HandlerEventArgs(ReceiveDtoData));
        }
        catch (Exception exception)
        {
          Log.Fatal(exception);
        }
      }
      catch (Exception exception)
      {
        Log.Fatal(exception);
        Log.Fatal(exception);
      }
    }

    /// <summary>
    /// Overwritten on every received message, so a subclass reading it sees only the latest DTO.
    /// </summary>
    protected Dto.IDto ReceiveDtoData { get; private set; }
  }
}
