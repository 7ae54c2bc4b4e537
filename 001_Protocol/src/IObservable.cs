/// <summary>
/// An observer subscribed to a ContextInfo; DataContext calls OnChanged when the value changes.
/// </summary>
public interface IObservable
{
    void OnChanged(ContextInfo _contextInfo);
}
