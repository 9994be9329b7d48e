// System.Net.Json's collections: JSON objects (members by name) and arrays.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Net.Json
{
    /// <summary>
    /// Base of JSON objects and arrays: an ordered list of members.
    /// </summary>
    public abstract class JsonCollection : JsonObject
    {
        protected readonly List<JsonObject> list = new List<JsonObject>();

        public void Add(JsonObject item)
        {
            list.Add(item);
        }

        /// <summary>
        /// Gives the member list itself.
        /// </summary>
        public override object GetValue()
        {
            return list;
        }

        /// <summary>
        /// Equal when of the same kind, with the same name and equal members in the same order.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as JsonCollection;
            if (other == null || other.GetType() != GetType() || other.Name != Name || other.list.Count != list.Count)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (!list[i].Equals(other.list[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            var hash = new HashCode();
            hash.Add(Name);
            foreach (var item in list)
            {
                hash.Add(item);
            }
            return hash.ToHashCode();
        }
    }

    /// <summary>
    /// A JSON object: each member carries its own Name.
    /// </summary>
    public class JsonObjectCollection : JsonCollection
    {
        /// <summary>
        /// The first member with that name, or null when there is none.
        /// </summary>
        public JsonObject this[string name]
        {
            get
            {
                foreach (var item in list)
                {
                    if (item.Name == name)
                    {
                        return item;
                    }
                }
                return null;
            }
        }

        public override void WriteTo(TextWriter writer)
        {
            writer.Write('{');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    writer.Write(',');
                }
                JsonStringValue.WriteString(writer, list[i].Name);
                writer.Write(':');
                list[i].WriteTo(writer);
            }
            writer.Write('}');
        }
    }

    /// <summary>
    /// A JSON array; its members have empty names.
    /// </summary>
    public class JsonArrayCollection : JsonCollection
    {
        public override void WriteTo(TextWriter writer)
        {
            writer.Write('[');
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    writer.Write(',');
                }
                list[i].WriteTo(writer);
            }
            writer.Write(']');
        }
    }
}
