/*
 * Parses JSON by recursive descent over one shared cursor index: ParseValue skips whitespace and
 * dispatches on the next character to the object or array loop, ParseString, Word for the
 * literals, or ParseNumber, and each of these leaves the cursor just past what it read. Faults
 * surface as a thrown FormatException or as out-of-range indexing, and Deserialize turns any of
 * them into null, so a JSON null and a failed parse look the same.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Small JSON reader: objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;,
/// integers long, other numbers double, plus string, bool and null. Returns null on bad input.
/// </summary>
public static class MiniJson {
    public static object Deserialize(string json) {
        if (json == null) return null;
        int i = 0;
        try {
            object value = ParseValue(json, ref i);
            SkipSpace(json, ref i);
            // Text left over after the value fails the whole parse, so "1 2" gives null.
            return i == json.Length ? value : null;
        } catch (System.Exception) {
            return null;
        }
    }

    static void SkipSpace(string s, ref int i) {
        while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
    }

    static object ParseValue(string s, ref int i) {
        SkipSpace(s, ref i);
        char c = s[i];
        if (c == '{') {
            var dict = new Dictionary<string, object>();
            i++;
            SkipSpace(s, ref i);
            // An empty object is taken before the loop, because the loop demands a key; "{}"
            // works, while "{,}" throws.
            if (s[i] == '}') { i++; return dict; }
            while (true) {
                SkipSpace(s, ref i);
                if (s[i] != '"') throw new System.FormatException();
                string key = ParseString(s, ref i);
                SkipSpace(s, ref i);
                if (s[i++] != ':') throw new System.FormatException();
                // A repeated key keeps its last value.
                dict[key] = ParseValue(s, ref i);
                SkipSpace(s, ref i);
                c = s[i++];
                if (c == '}') return dict;
                if (c != ',') throw new System.FormatException();
            }
        }
        if (c == '[') {
            var list = new List<object>();
            i++;
            SkipSpace(s, ref i);
            if (s[i] == ']') { i++; return list; }
            while (true) {
                list.Add(ParseValue(s, ref i));
                SkipSpace(s, ref i);
                c = s[i++];
                if (c == ']') return list;
                if (c != ',') throw new System.FormatException();
            }
        }
        if (c == '"') return ParseString(s, ref i);
        // Word checks only the letters, so in "[truex]" it reads true and the leftover x then
        // fails the array.
        if (Word(s, ref i, "true")) return true;
        if (Word(s, ref i, "false")) return false;
        if (Word(s, ref i, "null")) return null;
        // Any other character reaches ParseNumber with an empty token, and double.Parse of that
        // throws.
        return ParseNumber(s, ref i);
    }

    static bool Word(string s, ref int i, string word) {
        if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0) return false;
        i += word.Length;
        return true;
    }

    static string ParseString(string s, ref int i) {
        var sb = new StringBuilder();
        i++;
        while (true) {
            char c = s[i++];
            if (c == '"') return sb.ToString();
            if (c != '\\') { sb.Append(c); continue; }
            c = s[i++];
            switch (c) {
                case 'b': sb.Append('\b'); break;
                case 'f': sb.Append('\f'); break;
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 't': sb.Append('\t'); break;
                case 'u':
                    // Exactly four hex digits make one UTF-16 char; a surrogate pair arrives as
                    // two escapes.
                    sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
                    i += 4;
                    break;
                default: sb.Append(c); break;   // \" \\ \/
            }
        }
    }

    static object ParseNumber(string s, ref int i) {
        int start = i;
        while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
        // The scan takes any run of signs, digits, dots or e characters, so "1-2" becomes one
        // token, which double.Parse then rejects.
        string text = s.Substring(start, i - start);
        long l;
        // Integers try long first, so "42" gives 42L, while "4.2", "1e3" and "9223372036854775808"
        // fail here and fall back to double.
        if (long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) return l;
        return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
