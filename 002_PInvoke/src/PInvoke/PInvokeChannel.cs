namespace PInvoke
{
  using System;
  using System.Threading;
  using NLog;

  /// <summary>
  /// Beinhaltet die komplette Kommunikation, die auf Seiten des C++ bereitgestellt werden muss.
  /// </summary>
  public abstract class PInvokeChannel : IDisposable
  {

    /// <summary>
    /// Konstruktor
    /// </summary>
    protected PInvokeChannel(Type dtoType, Type agentNameType)
    {
      // Logger is named after the runtime subclass, not after PInvokeChannel.
      Log          = LogManager.GetLogger(GetType().FullName);
      // Type.ToString() yields the namespace-qualified name such as "Dto.CDtoStatus"; ReceiveData
      // in PInvokeFilter compares incoming types against this string.
      MessageType = dtoType.ToString();
      // Only the short type name is used as the agent name the native side looks up.
      AgentName   = agentNameType.Name;
    }

    protected PInvokeChannel(string type, string agentName)
    {
      Log         = LogManager.GetLogger(GetType().FullName);
      MessageType = type;
      AgentName   = agentName;
    }

    /// <summary>
    /// Drops the handlers first so no event is raised while finalizing.
    /// </summary>
    ~PInvokeChannel()
    {
      queueMessageEvent = null;
      Dispose(true);
    }

    /// <summary>
    /// Eindeutiger Name auf C++ Seite zum Auffinden der C++-Empfangsmethode
    /// </summary>
    public string AgentName { get; private set; }

    /// <summary>
    /// Enthält den Typ der Nachricht (umgewandelter StandardName des Übertragungsdata-Transferobjektes)
    /// </summary>
    public string MessageType { get; private set; }

    /// <summary>
    /// Falls die PInvoke-Schnittstelle gebunden werden konnte, ist dies True.
    /// </summary>
    public bool IsBinded { get; private set; }

    /// <summary>
    /// Lock-free add and remove: retry CompareExchange until no other thread replaced the delegate
    /// between read and write, so concurrent subscriptions are never lost.
    /// </summary>
    public event MessageQueueHandler EventQueue
    {
      add
      {
        MessageQueueHandler eventHandler;
        MessageQueueHandler eventHandlerNew = queueMessageEvent;
        do
        {
          eventHandler = eventHandlerNew;
          eventHandlerNew = Interlocked.CompareExchange(ref queueMessageEvent, eventHandler + value, eventHandler);
        }
        while (eventHandlerNew != eventHandler);
      }
      remove
      {
        MessageQueueHandler eventHandler;
        MessageQueueHandler eventHandlerNew = queueMessageEvent;
        do
        {
          eventHandler = eventHandlerNew;
          eventHandlerNew = Interlocked.CompareExchange(ref queueMessageEvent, eventHandler - value, eventHandler);
        }
        while (eventHandlerNew != eventHandler);
      }
    }

    protected NLog.Logger Log { get; private set; }

    /// <summary>
    /// Methode zum Veröffentlichen der Empfangsmethode für C++.
    /// </summary>
    internal void GetInstance(PInvokeChannelDelegate serviceLocatorDelegate)
    {
      // Binding result is stored; SendMessage does nothing but log while this is false.
      IsBinded = PInvokeChannelBind(AgentName, serviceLocatorDelegate);
    }

    /// <summary>
    /// Empfangen der Daten von C++-Seite
    /// </summary>
    /// <param name="type">Nachrichtentype</param>
    /// <param name="message">Nachricht</param>
    internal bool Receive(string type, string message)
    {
      // Copy to a local so a concurrent unsubscribe cannot null the field between the check and
      // the call.
      var messageQueueHandler = queueMessageEvent;
      // Returns false to the native caller when no subscriber exists, so the message counts as
      // unhandled.
      if (messageQueueHandler == null) return false;
      messageQueueHandler(this, new MessageEventArgs(type, message));
      return true;
    }

    /// <summary>
    /// Senden der Daten vom C#- zum C++-Server. Sinn des Sendens ist es, Events zwischen
    /// C# und C++ auszutauschen.
    /// </summary>
    /// <param name="message">Nachricht</param>
    internal void SendMessage(string message, Dto.IDto valueDto)
    {
      if (!IsBinded)
      {
        Log.Fatal("Keine Bindung für {0}", message);
        return;
      }

      // The native side receives the runtime type name of the DTO, which can differ from
      // MessageType.
      var result = PInvokeChannelMessage(AgentName, valueDto.GetType().ToString(), message);
      if (!result)
        Log.Fatal("{0} konnte nicht auf C++ Seite verarbeitet werden!", MessageType);
    }

    #region IDisposable
    private bool _disposed;

    /// <summary>
    /// Dispose-Methode. Ruft das Dispose() der vollständigen Klasse auf.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (_disposed)
        return;

      // Only the explicit Dispose path marks the object disposed.
      if (!disposing) return;
      _disposed = true;
    }

    /// <summary>
    /// Hintergrunddispose. Delegiert das Handling des Dispose (disposing) an Dispose(bool disposing).
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion IDisposable

    public delegate void MessageQueueHandler(object sender, MessageEventArgs e); //die Delegate "Deklaration"
    private MessageQueueHandler queueMessageEvent; 

    /// <summary>
    /// Methode zum Senden der Daten an das PInvokeChannel - Pendant (Server).
    /// </summary>
    /// <param name="serviceAgentName">Name des Services.</param>
    public abstract bool PInvokeChannelMessage(string serviceAgentName, string type, string message);

    /// <summary>
    /// Diese Methode veröffentlicht die dotNet-Empfangsschnittstelle für C++, sodass nach dem Binden der C++-Schnittstelle diese Empfangsroutine für die Kommunikation verwendet werden kann.
    /// </summary>
    /// <param name="serviceAgentName">Name des Services.</param>
    /// <param name="pfn">Empfangsmethode</param>
    public abstract bool PInvokeChannelBind(string serviceAgentName, PInvokeChannelDelegate pfn);
  }
}
