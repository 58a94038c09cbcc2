using System;
using System.Collections.Generic;

namespace AltaNex.NET.DataStructure
{
    /// <summary>
    /// A List that reports added items (so an owner can set their Parent, also while the
    /// XmlSerializer fills it) and disposes its disposable items.
    /// </summary>
    [Serializable]
    public class ActiveList<T> : List<T>, IDisposable
    {
        [NonSerialized]
        private Action<T> _itemAdded;

        public ActiveList() { }

        public ActiveList(IEnumerable<T> itemsArg) : base(itemsArg) { }

        /// <summary>
        /// Called for each item added through Add, AddRange or Insert.
        /// </summary>
        public event Action<T> ItemAdded
        {
            add { _itemAdded += value; }
            remove { _itemAdded -= value; }
        }

        public new void Add(T itemArg)
        {
            base.Add(itemArg);
            if (_itemAdded != null) _itemAdded(itemArg);
        }

        public new void AddRange(IEnumerable<T> itemsArg)
        {
            foreach (T item in itemsArg)
                Add(item);
        }

        public new void Insert(int indexArg, T itemArg)
        {
            base.Insert(indexArg, itemArg);
            if (_itemAdded != null) _itemAdded(itemArg);
        }

        /// <summary>
        /// Disposes every disposable item and empties the list.
        /// </summary>
        public void Dispose()
        {
            foreach (T item in ToArray())
            {
                IDisposable disposable = item as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
            Clear();
        }
    }
}
