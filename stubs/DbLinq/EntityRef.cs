// Stand-in for the DbLinq library (only the members this project calls): EntityRef<T>, the
// "one" side of an association. A reference that belongs to a row read by a DataContext loads
// its row from the database the first time Entity is read.

using System;

namespace DbLinq.Data.Linq
{
    public struct EntityRef<T> where T : class
    {
        private T _entity;
        private bool _hasValue;
        private Func<object> _loader;

        /// <summary>Used by DataContext for rows it reads: the row is looked up on first use.</summary>
        internal EntityRef(Func<object> loader)
        {
            _entity = null;
            _hasValue = false;
            _loader = loader;
        }

        public T Entity
        {
            get
            {
                if (!_hasValue && _loader != null)
                {
                    Func<object> loader = _loader;
                    _loader = null;
                    _entity = (T)loader();
                    _hasValue = true;
                }
                return _entity;
            }
            set
            {
                _entity = value;
                _hasValue = true;
                _loader = null;
            }
        }

        /// <summary>True once Entity has been loaded or assigned.</summary>
        public bool HasLoadedOrAssignedValue
        {
            get { return _hasValue; }
        }
    }
}
