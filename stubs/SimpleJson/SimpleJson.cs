// Stand-in for SimpleJson: JsonObject / JsonArray and the static parser and writer (objects, arrays, strings, long or double numbers, booleans, null).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString() => SimpleJson.SerializeObject(this);
    }

    public class JsonArray : List<object>
    {
    }

    public static class SimpleJson
    {
        public static object DeserializeObject(string json)
        {
            if (TryDeserializeObject(json, out var o)) return o;
            throw new SerializationException("Invalid JSON string");
        }

        public static bool TryDeserializeObject(string json, out object obj)
        {
            obj = null;
            if (json == null) return false;
            int i = 0;
            try
            {
                obj = Value(json, ref i);
                Skip(json, ref i);
                return i == json.Length;
            }
            catch (FormatException) { obj = null; return false; }
            catch (IndexOutOfRangeException) { obj = null; return false; }
        }

        static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        static object Value(string s, ref int i)
        {
            Skip(s, ref i);
            char c = s[i];
            if (c == '{')
            {
                var o = new JsonObject(); i++; Skip(s, ref i);
                if (s[i] == '}') { i++; return o; }
                while (true)
                {
                    Skip(s, ref i);
                    if (s[i] != '"') throw new FormatException();
                    string k = Str(s, ref i); Skip(s, ref i);
                    if (s[i++] != ':') throw new FormatException();
                    o[k] = Value(s, ref i); Skip(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] == '}') return o;
                    throw new FormatException();
                }
            }
            if (c == '[')
            {
                var a = new JsonArray(); i++; Skip(s, ref i);
                if (s[i] == ']') { i++; return a; }
                while (true)
                {
                    a.Add(Value(s, ref i)); Skip(s, ref i);
                    if (s[i] == ',') { i++; continue; }
                    if (s[i++] == ']') return a;
                    throw new FormatException();
                }
            }
            if (c == '"') return Str(s, ref i);
            if (Word(s, ref i, "true")) return true;
            if (Word(s, ref i, "false")) return false;
            if (Word(s, ref i, "null")) return null;
            int start = i;
            while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
            string num = s.Substring(start, i - start);
            if (num.Length == 0) throw new FormatException();
            if (num.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return l;
            return double.Parse(num, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        static bool Word(string s, ref int i, string w)
        {
            if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
            i += w.Length; return true;
        }

        static string Str(string s, ref int i)
        {
            var sb = new StringBuilder(); i++;
            while (true)
            {
                char c = s[i++];
                if (c == '"') return sb.ToString();
                if (c != '\\') { sb.Append(c); continue; }
                c = s[i++];
                switch (c)
                {
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
                    default: sb.Append(c); break;
                }
            }
        }

        public static string SerializeObject(object json)
        {
            var sb = new StringBuilder();
            Write(sb, json);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v)
        {
            switch (v)
            {
                case null: sb.Append("null"); break;
                case string str:
                    sb.Append('"');
                    foreach (char c in str)
                        switch (c)
                        {
                            case '"': sb.Append("\\\""); break;
                            case '\\': sb.Append("\\\\"); break;
                            case '\n': sb.Append("\\n"); break;
                            case '\r': sb.Append("\\r"); break;
                            case '\t': sb.Append("\\t"); break;
                            default: if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c); break;
                        }
                    sb.Append('"'); break;
                case bool b: sb.Append(b ? "true" : "false"); break;
                case IDictionary d:
                    sb.Append('{'); bool first = true;
                    foreach (DictionaryEntry e in d) { if (!first) sb.Append(','); first = false; Write(sb, e.Key.ToString()); sb.Append(':'); Write(sb, e.Value); }
                    sb.Append('}'); break;
                case IEnumerable list:
                    sb.Append('['); bool f = true;
                    foreach (var x in list) { if (!f) sb.Append(','); f = false; Write(sb, x); }
                    sb.Append(']'); break;
                case IFormattable n: sb.Append(n.ToString(null, CultureInfo.InvariantCulture)); break;
                // Any other object is written as the JSON string of its ToString. SimpleJson's
                // serializer strategy instead writes a plain object's public fields and properties
                // as a JSON object.
                default: Write(sb, v.ToString()); break;
            }
        }
    }

    public class SerializationException : Exception { public SerializationException(string message) : base(message) { } }
}
