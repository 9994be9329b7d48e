// System.Net.Json's parser: JSON text to JsonObject values.
using System;
using System.Globalization;
using System.Text;

namespace System.Net.Json
{
    /// <summary>
    /// Parses JSON text into JsonObjectCollection, JsonArrayCollection, JsonStringValue,
    /// JsonNumericValue, JsonBooleanValue and JsonNullValue; bad text throws FormatException.
    /// </summary>
    public class JsonTextParser
    {
        /// <summary>
        /// The input of the current Parse call; it is replaced on every call, so one instance can
        /// parse several texts one after another.
        /// </summary>
        private string text;
        /// <summary>
        /// Index of the next unread character. Every helper reads and advances it, and Error
        /// reports it.
        /// </summary>
        private int pos;

        /// <summary>
        /// Reads exactly one value and then allows only whitespace after it. For "{} x" the object
        /// ends at index 2, SkipSpace moves to 3, and the 'x' there raises the trailing-text error.
        /// </summary>
        public JsonObject Parse(string text)
        {
            // Null input gets the same FormatException as malformed text, so one catch covers
            // both.
            if (text == null)
            {
                throw new FormatException("No JSON text.");
            }
            this.text = text;
            pos = 0;
            var result = ParseValue();
            SkipSpace();
            if (pos < text.Length)
            {
                throw Error("Text after the JSON value");
            }
            return result;
        }

        /// <summary>
        /// Chooses a parser from the first non-space character. Empty or whitespace-only text
        /// reaches the end check and throws "Unexpected end".
        /// </summary>
        private JsonObject ParseValue()
        {
            SkipSpace();
            if (pos >= text.Length)
            {
                throw Error("Unexpected end");
            }
            char c = text[pos];
            switch (c)
            {
                case '{': return ParseObject();
                case '[': return ParseArray();
                case '"': return new JsonStringValue(ParseString());
                // Literal matches only the word itself, so "tru" fails. Whatever follows the word
                // is left to the caller's separator or trailing-text checks.
                case 't': Literal("true"); return new JsonBooleanValue(true);
                case 'f': Literal("false"); return new JsonBooleanValue(false);
                case 'n': Literal("null"); return new JsonNullValue();
            }
            // A number may start only with '-' or a digit; a leading '+' or '.' falls through to
            // "Unexpected character".
            if (c == '-' || (c >= '0' && c <= '9'))
            {
                return ParseNumber();
            }
            throw Error("Unexpected character");
        }

        /// <summary>
        /// Expects pos on '{' and returns with pos just past the matching '}'.
        /// </summary>
        private JsonObjectCollection ParseObject()
        {
            var result = new JsonObjectCollection();
            pos++;
            SkipSpace();
            if (Peek() == '}')
            {
                pos++;
                return result;
            }
            while (true)
            {
                SkipSpace();
                // Member names must be strings. This also catches a trailing comma such as
                // {"a":1,}, because after the comma the loop finds '}' here.
                if (Peek() != '"')
                {
                    throw Error("Expected a member name");
                }
                string name = ParseString();
                SkipSpace();
                Expect(':');
                var value = ParseValue();
                // The member name is stored on the parsed value itself, and the collection holds
                // these named values in text order.
                value.Name = name;
                result.Add(value);
                SkipSpace();
                if (Peek() == ',')
                {
                    pos++;
                    continue;
                }
                // Anything other than ',' or '}' after a member fails here; for example {"a":01x}
                // stops its number after the 0 and then finds '1'.
                Expect('}');
                return result;
            }
        }

        /// <summary>
        /// Expects pos on '['. Elements are added in order without names; in "[1,]" the comma leads
        /// to ParseValue seeing ']' and throwing.
        /// </summary>
        private JsonArrayCollection ParseArray()
        {
            var result = new JsonArrayCollection();
            pos++;
            SkipSpace();
            if (Peek() == ']')
            {
                pos++;
                return result;
            }
            while (true)
            {
                result.Add(ParseValue());
                SkipSpace();
                if (Peek() == ',')
                {
                    pos++;
                    continue;
                }
                Expect(']');
                return result;
            }
        }

        /// <summary>
        /// Expects pos on the opening quote and returns with pos past the closing one, giving the
        /// unescaped text.
        /// </summary>
        private string ParseString()
        {
            pos++;
            var sb = new StringBuilder();
            while (true)
            {
                if (pos >= text.Length)
                {
                    throw Error("Unterminated string");
                }
                char c = text[pos++];
                if (c == '"')
                {
                    return sb.ToString();
                }
                // Raw characters below space must be escaped; a literal newline inside quotes is
                // rejected.
                if (c < ' ')
                {
                    throw Error("Control character in string");
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                if (pos >= text.Length)
                {
                    throw Error("Unterminated string");
                }
                char e = text[pos++];
                switch (e)
                {
                    case '"': sb.Append('"'); break;
                    case '\\': sb.Append('\\'); break;
                    case '/': sb.Append('/'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > text.Length ||
                            !int.TryParse(text.AsSpan(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                        {
                            throw Error("Bad \\u escape");
                        }
                        sb.Append((char)code);
                        // pos moves only after the span at pos has been parsed.
                        pos += 4;
                        break;
                    default:
                        throw Error("Bad escape");
                }
            }
        }

        /// <summary>
        /// Checks the JSON number grammar, then converts with the invariant culture.
        /// </summary>
        private JsonNumericValue ParseNumber()
        {
            // Checks the grammar before conversion: optional '-', then a lone '0' or a digit run,
            // an optional fraction and an optional exponent. Tracing "-2.5e2": '-', "2", '.', "5",
            // 'e', "2", so the substring parses to -250.
            int start = pos;
            if (Peek() == '-')
            {
                pos++;
            }
            // A leading zero is taken alone, so "01" yields the number 0 and leaves the '1' for
            // the caller to reject.
            if (Peek() == '0')
            {
                pos++;
            }
            else if (!Digits())
            {
                throw Error("Bad number");
            }
            if (Peek() == '.')
            {
                pos++;
                if (!Digits())
                {
                    throw Error("Bad number");
                }
            }
            if (Peek() == 'e' || Peek() == 'E')
            {
                pos++;
                if (Peek() == '+' || Peek() == '-')
                {
                    pos++;
                }
                if (!Digits())
                {
                    throw Error("Bad number");
                }
            }
            string s = text.Substring(start, pos - start);
            // The invariant culture keeps '.' as the decimal point whatever the thread's current
            // culture is.
            return new JsonNumericValue(double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Consumes a run of ASCII digits, stopping at the end of the text, and reports whether at
        /// least one was read.
        /// </summary>
        private bool Digits()
        {
            int start = pos;
            while (pos < text.Length && text[pos] >= '0' && text[pos] <= '9')
            {
                pos++;
            }
            return pos > start;
        }

        private void Literal(string word)
        {
            // This is an ordinal comparison of word.Length characters. A shorter remainder, such
            // as "tru" at the end, compares unequal.
            if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
            {
                throw Error("Unexpected word");
            }
            pos += word.Length;
        }

        private void SkipSpace()
        {
            // Only the four JSON whitespace characters are skipped; any other space character
            // becomes an error in the caller.
            while (pos < text.Length && (text[pos] == ' ' || text[pos] == '\t' || text[pos] == '\n' || text[pos] == '\r'))
            {
                pos++;
            }
        }

        private char Peek()
        {
            // Returns '\0' past the end so that callers need no bounds checks. No caller expects
            // '\0', so end of input falls into their error branches.
            return pos < text.Length ? text[pos] : '\0';
        }

        private void Expect(char c)
        {
            if (Peek() != c)
            {
                throw Error("Expected '" + c + "'");
            }
            pos++;
        }

        /// <summary>
        /// Builds the exception without throwing it, and callers write "throw Error(...)". The
        /// message ends with the current index, for example "Expected '}' at position 7.".
        /// </summary>
        private FormatException Error(string message)
        {
            return new FormatException(message + " at position " + pos + ".");
        }
    }
}
