/// <summary>
/// Signature of every event listener: it receives the dispatched event.
/// </summary>
public delegate void DelegateEventHandler(BaseEvent evt);
