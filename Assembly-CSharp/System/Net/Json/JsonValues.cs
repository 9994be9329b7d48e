// System.Net.Json's values: string, number, true/false and null.
using System;
using System.Globalization;
using System.IO;

namespace System.Net.Json
{
    /// <summary>
    /// A JSON string.
    /// </summary>
    public class JsonStringValue : JsonObject
    {
        public JsonStringValue(string value)
        {
            // Null is accepted; WriteTo then writes the JSON literal null.
            Value = value;
        }

        public string Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as JsonStringValue;
            // Name takes part as well as Value, so two values are equal only under the same member
            // name. This is what lets a parsed tree compare equal to its re-parsed printout.
            return other != null && other.Name == Name && other.Value == Value;
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal values hash alike.
            return HashCode.Combine(Name, Value);
        }

        public override void WriteTo(TextWriter writer)
        {
            if (Value == null)
            {
                writer.Write("null");
                return;
            }
            WriteString(writer, Value);
        }

        /// <summary>
        /// Writes text as a quoted JSON string, escaping quotes, backslashes and control characters.
        /// </summary>
        internal static void WriteString(TextWriter writer, string text)
        {
            writer.Write('"');
            foreach (char c in text)
            {
                switch (c)
                {
                    case '"': writer.Write("\\\""); break;
                    case '\\': writer.Write("\\\\"); break;
                    case '\b': writer.Write("\\b"); break;
                    case '\f': writer.Write("\\f"); break;
                    case '\n': writer.Write("\\n"); break;
                    case '\r': writer.Write("\\r"); break;
                    case '\t': writer.Write("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            writer.Write("\\u");
                            writer.Write(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            writer.Write(c);
                        }
                        break;
                }
            }
            writer.Write('"');
        }
    }

    /// <summary>
    /// A JSON number, held as a double.
    /// </summary>
    public class JsonNumericValue : JsonObject
    {
        public JsonNumericValue(double value)
        {
            Value = value;
        }

        public double Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as JsonNumericValue;
            // double.Equals is used rather than ==, so two NaN values count as equal here.
            return other != null && other.Name == Name && other.Value.Equals(Value);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Name, Value);
        }

        public override void WriteTo(TextWriter writer)
        {
            // "R" with the invariant culture gives a round-trippable text with '.' as the decimal
            // point. For example, 7 prints "7" and -250 prints "-250".
            writer.Write(Value.ToString("R", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// A JSON true or false.
    /// </summary>
    public class JsonBooleanValue : JsonObject
    {
        public JsonBooleanValue(bool? value)
        {
            // The nullable lets one type also hold no value, which WriteTo prints as null.
            Value = value;
        }

        public bool? Value { get; set; }

        public override object GetValue()
        {
            return Value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as JsonBooleanValue;
            // == on two bool? values is true only when both are null or both hold the same bool.
            return other != null && other.Name == Name && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Name, Value);
        }

        public override void WriteTo(TextWriter writer)
        {
            if (Value == null)
            {
                writer.Write("null");
            }
            else
            {
                writer.Write(Value.Value ? "true" : "false");
            }
        }
    }

    /// <summary>
    /// A JSON null; GetValue gives null.
    /// </summary>
    public class JsonNullValue : JsonObject
    {
        public override object GetValue()
        {
            return null;
        }

        public override bool Equals(object obj)
        {
            var other = obj as JsonNullValue;
            // Any two null values are equal when their names match, since there is no value to
            // compare.
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            // Only Name is hashed, matching Equals, which compares only Name.
            return Name.GetHashCode();
        }

        public override void WriteTo(TextWriter writer)
        {
            writer.Write("null");
        }
    }
}
