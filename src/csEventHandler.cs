/// <summary>
/// Callback shapes: a handler receives a bool result, a listener nothing.
/// </summary>
public class csEventHandler
{
    public delegate void EventHandler(bool _result);
    public delegate void EventListener();
}
