// Stand-in for netDxf (DXF reading and writing, not served by a registry): the table entries a
// document holds (line types, layers, application registries) and the by-name table itself.
using System.Collections.Generic;

namespace netDxf.Tables
{
    public abstract class TableObject
    {
        public string Name { get; private set; }

        protected TableObject(string name)
        {
            Name = name;
        }
    }

    public class LineType : TableObject
    {
        public string Description { get; set; }
        public List<double> Segments { get; private set; }

        public LineType(string name) : base(name)
        {
            Description = "";
            Segments = new List<double>();
        }
    }

    public class Layer : TableObject
    {
        public AciColor Color { get; set; }
        public bool IsVisible { get; set; }
        public LineType LineType { get; set; }
        public bool Plot { get; set; }

        public Layer(string name) : base(name)
        {
            Color = new AciColor(7);
            IsVisible = true;
            Plot = true;
        }
    }

    public class ApplicationRegistry : TableObject
    {
        public ApplicationRegistry(string name) : base(name)
        {
        }
    }

    /// <summary>Entries kept by name (case-insensitive, as DXF names are), in the order added.</summary>
    public class TableObjects<T> : IEnumerable<T> where T : TableObject
    {
        readonly List<T> items = new List<T>();
        readonly Dictionary<string, T> byName = new Dictionary<string, T>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>Adds the entry, or gives back the one already held under its name.</summary>
        public T Add(T item)
        {
            T existing;
            if (byName.TryGetValue(item.Name, out existing))
                return existing;
            byName.Add(item.Name, item);
            items.Add(item);
            return item;
        }

        public bool TryGetValue(string name, out T item)
        {
            return byName.TryGetValue(name, out item);
        }

        public int Count { get { return items.Count; } }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}
