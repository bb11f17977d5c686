// Stand-in for SimpleJSON: a lenient parser (unquoted tokens read as strings, missing keys read as empty nodes).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            int i = 0;
            return JSONNode.Read(text ?? "", ref i);
        }
    }

    public class JSONNode
    {
        /// <summary>
        /// Every miss returns this one shared node: an absent key, an out-of-range index, or text
        /// that is empty or only whitespace. SimpleJSON instead returns a new lazy-creator node for
        /// an absent key.
        /// </summary>
        private static readonly JSONNode missing = new JSONNode();

        private string value;
        private List<JSONNode> items;
        private List<string> keys;

        public JSONNode this[string key]
        {
            get
            {
                int index = keys == null ? -1 : keys.IndexOf(key);
                return index < 0 ? missing : items[index];
            }
        }

        public JSONNode this[int index]
        {
            get
            {
                return index >= 0 && index < Count ? items[index] : missing;
            }
        }

        public int Count
        {
            get
            {
                return items == null ? 0 : items.Count;
            }
        }

        public IEnumerable<string> Keys
        {
            get
            {
                return keys ?? new List<string>();
            }
        }

        public int AsInt
        {
            get
            {
                return (int)AsDouble();
            }
        }

        public float AsFloat
        {
            get
            {
                return (float)AsDouble();
            }
        }

        private double AsDouble()
        {
            double number;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.value;
        }

        internal static JSONNode Read(string s, ref int i)
        {
            SkipSpace(s, ref i);
            if (i >= s.Length)
            {
                return missing;
            }
            char c = s[i];
            if (c != '{' && c != '[')
            {
                return new JSONNode { value = c == '"' ? ReadString(s, ref i) : ReadToken(s, ref i) };
            }
            JSONNode node = new JSONNode { items = new List<JSONNode>() };
            if (c == '{')
            {
                node.keys = new List<string>();
            }
            i++;
            while (true)
            {
                SkipSpace(s, ref i);
                // Text that ends inside an object, an array or a quoted string simply closes it,
                // so this stub never throws on malformed input. SimpleJSON's Parse throws, for
                // example on mismatched quotation marks.
                if (i >= s.Length)
                {
                    break;
                }
                int start = i;
                c = s[i];
                if (c == '}' || c == ']')
                {
                    i++;
                    break;
                }
                if (c == ',')
                {
                    i++;
                }
                else if (node.keys == null)
                {
                    node.items.Add(Read(s, ref i));
                }
                else
                {
                    string key = Read(s, ref i).value ?? "";
                    SkipSpace(s, ref i);
                    if (i < s.Length && s[i] == ':')
                    {
                        i++;
                    }
                    JSONNode item = Read(s, ref i);
                    int index = node.keys.IndexOf(key);
                    if (index < 0)
                    {
                        node.keys.Add(key);
                        node.items.Add(item);
                    }
                    else
                    {
                        node.items[index] = item;
                    }
                }
                if (i == start)
                {
                    i++;
                }
            }
            return node;
        }

        private static void SkipSpace(string s, ref int i)
        {
            while (i < s.Length && (char.IsWhiteSpace(s[i]) || s[i] == '\uFEFF'))
            {
                i++;
            }
        }

        private static string ReadToken(string s, ref int i)
        {
            int start = i;
            while (i < s.Length && ",:]}".IndexOf(s[i]) < 0 && !char.IsWhiteSpace(s[i]))
            {
                i++;
            }
            return s.Substring(start, i - start);
        }

        private static string ReadString(string s, ref int i)
        {
            StringBuilder sb = new StringBuilder();
            i++;
            while (i < s.Length && s[i] != '"')
            {
                char c = s[i++];
                if (c == '\\' && i < s.Length)
                {
                    c = s[i++];
                    switch (c)
                    {
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'u':
                            int code;
                            if (i + 4 <= s.Length && int.TryParse(s.Substring(i, 4), NumberStyles.HexNumber, null, out code))
                            {
                                c = (char)code;
                                i += 4;
                            }
                            break;
                    }
                }
                sb.Append(c);
            }
            i++;
            return sb.ToString();
        }
    }
}
