// Stand-in for the DbLinq library (only the members this project calls): EntitySet<T>, the
// "many" side of an association. A set that belongs to a row read by a DataContext loads its
// rows from the database the first time it is used.

using System;
using System.Collections;
using System.Collections.Generic;

namespace DbLinq.Data.Linq
{
    internal interface IEntitySetLoader
    {
        void SetLoader(Func<IEnumerable> loader);
    }

    public sealed class EntitySet<T> : IList<T>, IEntitySetLoader where T : class
    {
        private readonly List<T> _items = new List<T>();
        private readonly Action<T> _onAdd;
        private readonly Action<T> _onRemove;
        private Func<IEnumerable> _loader;

        public EntitySet()
        {
        }

        /// <param name="onAdd">Called after an entity joins the set (not for rows loaded from the database).</param>
        /// <param name="onRemove">Called after an entity leaves the set.</param>
        public EntitySet(Action<T> onAdd, Action<T> onRemove)
        {
            _onAdd = onAdd;
            _onRemove = onRemove;
        }

        void IEntitySetLoader.SetLoader(Func<IEnumerable> loader)
        {
            _loader = loader;
        }

        /// <summary>Rows from the database come first; entities added before the load stay.</summary>
        private void Load()
        {
            if (_loader == null)
                return;
            Func<IEnumerable> loader = _loader;
            _loader = null;
            var loaded = new List<T>();
            foreach (T item in loader())
                if (!_items.Contains(item))
                    loaded.Add(item);
            _items.InsertRange(0, loaded);
        }

        public T this[int index]
        {
            get { Load(); return _items[index]; }
            set
            {
                Load();
                T old = _items[index];
                if (ReferenceEquals(old, value))
                    return;
                _items[index] = value;
                if (old != null && _onRemove != null)
                    _onRemove(old);
                if (value != null && _onAdd != null)
                    _onAdd(value);
            }
        }

        public int Count
        {
            get { Load(); return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T item)
        {
            Insert(Count, item);
        }

        public void Insert(int index, T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            Load();
            if (_items.Contains(item))
                return;
            _items.Insert(index, item);
            if (_onAdd != null)
                _onAdd(item);
        }

        public bool Remove(T item)
        {
            Load();
            if (item == null || !_items.Remove(item))
                return false;
            if (_onRemove != null)
                _onRemove(item);
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        public void Clear()
        {
            Load();
            foreach (T item in _items.ToArray())
                Remove(item);
        }

        public bool Contains(T item)
        {
            Load();
            return _items.Contains(item);
        }

        public int IndexOf(T item)
        {
            Load();
            return _items.IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Load();
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            Load();
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
