using System;
using System.IO;

namespace System.Net.Json
{
    /// <summary>
    /// Represents the base class for all JSON objects.
    /// </summary>
    public abstract class JsonObject
    {
        private string _name;

        /// <summary>
        /// Gets and sets the name of the JSON object. This value can be  <see langword="null"/>.
        /// </summary>
        public string Name
        {
            get
            {
                // A null name reads as empty, so callers never get null from Name.
                if (_name == null)
                {
                    return string.Empty;
                }
                return _name;
            }
            set
            {
                if (value == null)
                {
                    _name = string.Empty;
                }
                else
                {
                    // Trimmed on set, so names differing only in surrounding whitespace are stored
                    // the same.
                    _name = value.Trim();
                }
            }
        }

        /// <summary>
        /// Returns the string representation of this JSON object.
        /// </summary>
        /// <returns>The JSON text that represents the current <see cref="JsonObject"/>.</returns>
        public override string ToString()
        {
            // Serializes through WriteTo, so each subclass defines its text once.
            var writer = new StringWriter();
            WriteTo(writer);
            return writer.ToString();
        }

        /// <summary>
        /// Returns the object represented by this instance.
        /// </summary>
        /// <returns>An instance of <see cref="String"/>, <see cref="Boolean"/>, <see cref="Nullable"/>, <see cref="JsonObject"/>, <see cref="JsonCollection"/> or <see cref="JsonArray"/>.</returns>
        public abstract object GetValue();

        /// <summary>
        /// Determines whether the specified object is the same as the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        public abstract override bool Equals(object obj);

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public abstract override int GetHashCode();

        /// <summary>
        /// Serializes this JSON object and writes it to the specified <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="writer">The <see cref="TextWriter"/> to write the JSON text representation of this object to.</param>
        public abstract void WriteTo(TextWriter writer);
    }
}
