/*
 * Holds one context entry: its key, the group key it was created under, a replaceable value, and
 * the observers DataContext calls when the entry changes.
 */
using System.Collections.Generic;

public class ContextInfo
{
    public ContextInfo(string _key, string _groupKey, object _value)
    {
        this.key = _key;
        this.value = _value;
        this.groupKey = _groupKey;
        observable_List = new List<IObservable>();
    }

    public string key { get; private set; }
    public string groupKey { get; private set; }
    public object value { get; set; }
    public List<IObservable> observable_List { get; private set; }

    public ContextInfo Subscribe(IObservable _observable)
    {
        observable_List.Add(_observable);
        return this;
    }
	
	public ContextInfo UnSubscribe(IObservable _observable)
    {
        observable_List.Remove(_observable);
        return this;
    }
    

    /// <summary>
    /// Plain cast: throws InvalidCastException when value is another type, and a boxed value type
    /// must match T exactly.
    /// </summary>
    public T As<T>()
    {
        return (T) this.value;
    }
}
