/*
 * Stores ContextInfo entries by string key and announces every add, set and removal, first through
 * the contextChanged event and then to the entry's observers. Values that implement
 * IBindNotifyChanged have their onNotifyChanged forwarded into contextChanged, so in-place edits
 * of a bound collection raise the same event with the collection's key.
 */
using System;
using System.Collections.Generic;


public class DataContext
{
    public string bindGroupKey;
    private Dictionary<string, ContextInfo> contextInfo_Dic = new Dictionary<string, ContextInfo>();

    public event Action<string> contextChanged = _key => { };

    
    public bool ContainsKey(string _key)
    {
        return contextInfo_Dic.ContainsKey(_key);
    }

    public ContextInfo this[string _key]
    {
        // Returns null rather than throwing when the key is missing.
        get 
        {
            if (ContainsKey(_key))
            {
                return contextInfo_Dic[_key];
            }
            return null;
        }
        private set
        {
        }
    }


    public bool Add(string _key, object _value)
    {
        // A duplicate key or a null value returns false with no notification.
        if (!ContainsKey(_key) && _value != null)
        {
            contextInfo_Dic.Add(_key, new ContextInfo(_key, bindGroupKey, _value));

            // Combining with contextChanged copies its handlers as they are now; handlers
            // subscribed to contextChanged later are not reached through this value.
            if (_value != null && _value is IBindNotifyChanged)
            {
                ((IBindNotifyChanged) _value).onNotifyChanged += contextChanged;
            }
        }
        else
        {
            return false;
        }

        Notify_ObservableWithChangedContext(_key);


        return true;
    }

    public bool Set(string _key, object _value)
    {
        if (_value == null)
        {
            return false;
        }

        if (ContainsKey(_key))
        {
            var oldNotify = contextInfo_Dic[_key].value as IBindNotifyChanged;
            if (oldNotify != null)
            {
                oldNotify.onNotifyChanged -= contextChanged;
            }
            // Only the value is replaced; the entry keeps its original groupKey and observer list.
            contextInfo_Dic[_key].value = _value;
            if (_value is IBindNotifyChanged)
            {
                ((IBindNotifyChanged) _value).onNotifyChanged += contextChanged;
            }
        }
        else
        {
            Add(_key, _value);
        }

        Notify_ObservableWithChangedContext(_key);


        return true;
    }

    public bool Remove(string _key)
    {
        if (string.IsNullOrEmpty(_key) || !ContainsKey(_key))
        {
            return false;
        }

        // Notifies before removing so handlers can still read the entry; its observers are dropped
        // along with it.
        Notify_ObservableWithChangedContext(_key);

        contextInfo_Dic.Remove(_key);
        return true;
    }

    public void Notify_ObservableChange(string _key)
    {
        if (!ContainsKey(_key)) return;

        if (contextInfo_Dic[_key].observable_List.Count != 0)
        {
            var context = contextInfo_Dic[_key];


            // Count is read on each pass, so an observer added during OnChanged is also called in
            // this loop.
            for (int i = 0; i < context.observable_List.Count; i++)
            {
                var obv = context.observable_List[i];

                obv.OnChanged(context);
            }
        }
    }
 


    private void Notify_ObservableWithChangedContext(string _key)
    {
        contextChanged(_key);


        Notify_ObservableChange(_key);
    }
}
