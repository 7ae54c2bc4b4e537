/*
 * Wraps Dictionary and List so that each mutating call made through the wrapper type raises
 * onNotifyChanged with the collection's own key. A DataContext that holds the collection can then
 * forward in-place edits as context changes. SetDataContext stores the context and adds the
 * collection under its key, and DataContext.Add then hooks onNotifyChanged to the context's
 * contextChanged event. The list also exposes Subscribe helpers that reach the ContextInfo stored
 * under the same key.
 */
using System;
using System.Collections.Generic;


    public class BindableDic<TKey, TValue> : Dictionary<TKey, TValue>, IBindNotifyChanged
    {
        /// <summary>
        /// Starts with an empty handler so raising the event never needs a null check.
        /// </summary>
        public event Action<string> onNotifyChanged = _key => {};
       
        public BindableDic(string _key)
        {
            this.key = _key;
        }

        public BindableDic(string _key, DataContext _dataContext)
        {
            this.key = _key;
            this.SetDataContext(_dataContext);
        }

        public string key { get; private set; }
        public DataContext dataContext { get; private set; }

        /// <summary>
        /// Declared with new, so it only hides the base indexer: writes made through a Dictionary
        /// or IDictionary reference go to the base and raise no notification. The same holds for
        /// Add, Clear and Remove below.
        /// </summary>
        public new TValue this[TKey _key]
        {
            get { return base[_key]; }
            set {
                base[_key] = value;
                
                onNotifyChanged(key);
            }
        }

        /// <summary>
        /// If the context already has this key, its Add returns false and the collection is not
        /// hooked to contextChanged, though dataContext is still set.
        /// </summary>
        public void SetDataContext(DataContext _dataContext)
        {
            this.dataContext = _dataContext;
            _dataContext.Add(key, this);
        }

        public new void Add(TKey _key, TValue _value)
        {
            base.Add(_key,_value);
            
            onNotifyChanged(key);
        }

        public new void Clear()
        {
            base.Clear();
            
            onNotifyChanged(key);
        }

        /// <summary>
        /// Notifies even when the key was absent and nothing was removed.
        /// </summary>
        public new bool Remove(TKey _key)
        {
            var comp = base.Remove(_key);
            
            onNotifyChanged(key);
            
            return comp;
        }

    }

    [Serializable]
    public class BindableList<T> : List<T>, IBindNotifyChanged
    {
       public event Action<string> onNotifyChanged = _key => {};

        public BindableList(string _key)
        {
            this.key = _key;
        }

        public BindableList(string _key, DataContext _dataContext)
        {
            this.key = _key;
            this.SetDataContext(_dataContext);
        }

        public string key { get; private set; }
        public DataContext dataContext { get; private set; }

        public new T this[int _index]
        {
            get { return base[_index]; }
            set {
                base[_index] = value;
                
                onNotifyChanged(key);
            }
        }

        public void SetDataContext(DataContext _dataContext)
        {
            this.dataContext = _dataContext;
            _dataContext.Add(key, this);
        }

        public new void Add(T item)
        {
            base.Add(item);
            
            onNotifyChanged(key);
        }

        public new void AddRange(IEnumerable<T> collection)
        {
            base.AddRange(collection);
            
            onNotifyChanged(key);
        }

        public new bool Remove(T item)
        {
            var comp = base.Remove(item);
            
            onNotifyChanged(key);
            
            return comp;
        }

        public new int RemoveAll(Predicate<T> match)
        {
            var comp = base.RemoveAll(match);
            
            onNotifyChanged(key);
            
            return comp;
        }

        public new void RemoveAt(int index)
        {
            base.RemoveAt(index);
            
            onNotifyChanged(key);
        }

        public new void RemoveRange(int index, int count)
        {
            base.RemoveRange(index, count);
            
            onNotifyChanged(key);
        }

        public new void Sort(int index, int count, IComparer<T> comparer)
        {
            base.Sort(index, count, comparer);
            
            onNotifyChanged(key);
        }

        public new void Sort(Comparison<T> comparison)
        {
            base.Sort(comparison);
            
            onNotifyChanged(key);
        }

        public new void Sort()
        {
            base.Sort();
            
            onNotifyChanged(key);
        }

        public new void Sort(IComparer<T> comparer)
        {
            base.Sort(comparer);
            
            onNotifyChanged(key);
        }

        public new void Clear()
        {
            base.Clear();
            
            onNotifyChanged(key);
        }


        /// <summary>
        /// Requires SetDataContext to have run and the key to still be present, since dataContext
        /// and dataContext[key] are dereferenced directly; returns the shared ContextInfo so calls
        /// can be chained.
        /// </summary>
        public ContextInfo Subscribe(IObservable _observable)
        {
            return dataContext[key].Subscribe(_observable);
        }

        public ContextInfo Unsubscribe(IObservable _observable)
        {
            return dataContext[key].UnSubscribe(_observable);
        }

        /// <summary>
        /// Empties the observer list of the ContextInfo itself, so it drops every observer of this
        /// key, not only ones added through this list.
        /// </summary>
        public void ClearSubscribe()
        {
            dataContext[key].observable_List.Clear();
        }

    }
