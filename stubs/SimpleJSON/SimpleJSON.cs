// Stand-in for SimpleJSON: a small read-only JSON tree on System.Text.Json where a missing key or index gives an empty node equal to null.
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        // Throws JsonException on invalid JSON.
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return new JSONNode(document.RootElement.Clone(), true);
            }
        }
    }

    /// <summary>
    /// Nodes here have no setters and no Add, so a parsed tree can't be changed, unlike SimpleJSON
    /// nodes.
    /// </summary>
    public class JSONNode
    {
        private static readonly JSONNode Missing = new JSONNode(default(JsonElement), false);

        private readonly JsonElement element;
        private readonly bool exists;

        internal JSONNode(JsonElement element, bool exists)
        {
            this.element = element;
            this.exists = exists;
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                // Only arrays answer an index here; SimpleJSON's JSONObject also returns its n-th
                // value by position, where this returns the missing node.
                if (exists && element.ValueKind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength())
                {
                    return new JSONNode(element[aIndex], true);
                }
                return Missing;
            }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                if (exists && aKey != null && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(aKey, out child))
                {
                    return new JSONNode(child, true);
                }
                return Missing;
            }
        }

        public int Count
        {
            get
            {
                if (!exists)
                {
                    return 0;
                }
                if (element.ValueKind == JsonValueKind.Array)
                {
                    return element.GetArrayLength();
                }
                if (element.ValueKind == JsonValueKind.Object)
                {
                    return element.EnumerateObject().Count();
                }
                return 0;
            }
        }

        // A string's text, a number's raw text, "true" or "false"; "" for anything else.
        public string Value
        {
            get
            {
                if (!exists)
                {
                    return "";
                }
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        return element.GetString();
                    case JsonValueKind.Number:
                        return element.GetRawText();
                    case JsonValueKind.True:
                        return "true";
                    case JsonValueKind.False:
                        return "false";
                    // A JSON null gives "" here, while SimpleJSON's JSONNull gives "null".
                    default:
                        return "";
                }
            }
        }

        public int AsInt
        {
            get
            {
                int whole;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
                {
                    return whole;
                }
                double number;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return (int)number;
                }
                return 0;
            }
        }

        private bool IsNull
        {
            get { return !exists || element.ValueKind == JsonValueKind.Null; }
        }

        public static implicit operator string(JSONNode d)
        {
            // A missing node or a JSON null converts to "" here, because only a null reference
            // gives null; SimpleJSON's operator uses its own ==, so such nodes convert to null
            // there.
            return (object)d == null ? null : d.Value;
        }

        // True when both are null-like (a null reference, a missing node or a JSON null) or have the same JSON text.
        public static bool operator ==(JSONNode a, JSONNode b)
        {
            bool aNull = (object)a == null || a.IsNull;
            bool bNull = (object)b == null || b.IsNull;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return (object)a == (object)b || a.ToString() == b.ToString();
        }

        public static bool operator !=(JSONNode a, JSONNode b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return IsNull;
            }
            JSONNode other = obj as JSONNode;
            return (object)other != null && this == other;
        }

        public override int GetHashCode()
        {
            return IsNull ? 0 : ToString().GetHashCode();
        }

        // The node's JSON text; "" for a missing node.
        public override string ToString()
        {
            return exists ? element.GetRawText() : "";
        }
    }
}
