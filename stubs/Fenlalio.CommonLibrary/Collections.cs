// Stand-in for the maker's common library (Fenlalio.CommonLibrary), which no registry serves:
// only the members that the Translator tools call.
namespace Fenlalio.CommonLibrary.Collections
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A read-only list of items.
    /// </summary>
    public class CustomList<T> : IEnumerable<T>
    {
        protected readonly List<T> items = new List<T>();

        public int Count
        {
            get { return this.items.Count; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// A page of query results.
    /// </summary>
    public class PagedList<T> : CustomList<T>
    {
        public CustomList<T> Items
        {
            get { return this; }
        }

        public void Add(T item)
        {
            this.items.Add(item);
        }
    }
}
