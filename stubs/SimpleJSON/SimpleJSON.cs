// Stand-in for the SimpleJSON library: JSON.Parse and the node reads the app makes (key lookup, AsInt, AsBool, string value), on System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument document = JsonDocument.Parse(text))
            {
                return new JSONNode(document.RootElement.Clone());
            }
        }
    }

    public class JSONNode
    {
        private readonly JsonElement element;
        private readonly bool exists;

        internal JSONNode(JsonElement element)
        {
            this.element = element;
            exists = true;
        }

        private JSONNode()
        {
            exists = false;
        }

        public JSONNode this[string key]
        {
            get
            {
                JsonElement child;
                if (exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out child))
                {
                    return new JSONNode(child);
                }
                return new JSONNode();
            }
        }

        public int AsInt
        {
            get
            {
                double number;
                if (!TryGetNumber(out number) || double.IsNaN(number))
                {
                    return 0;
                }
                if (number >= int.MaxValue)
                {
                    return int.MaxValue;
                }
                if (number <= int.MinValue)
                {
                    return int.MinValue;
                }
                return (int)number;
            }
        }

        public bool AsBool
        {
            get
            {
                if (!exists)
                {
                    return false;
                }
                switch (element.ValueKind)
                {
                    case JsonValueKind.True:
                        return true;
                    case JsonValueKind.String:
                        bool flag;
                        if (bool.TryParse(element.GetString().Trim(), out flag))
                        {
                            return flag;
                        }
                        double number;
                        return TryGetNumber(out number) && number != 0;
                    case JsonValueKind.Number:
                        return element.GetDouble() != 0;
                    default:
                        return false;
                }
            }
        }

        public static implicit operator string(JSONNode node)
        {
            if (node == null || !node.exists)
            {
                return null;
            }
            switch (node.element.ValueKind)
            {
                case JsonValueKind.String:
                    return node.element.GetString();
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return null;
                case JsonValueKind.True:
                    return "true";
                case JsonValueKind.False:
                    return "false";
                default:
                    return node.element.GetRawText();
            }
        }

        private bool TryGetNumber(out double number)
        {
            number = 0;
            if (!exists)
            {
                return false;
            }
            if (element.ValueKind == JsonValueKind.Number)
            {
                number = element.GetDouble();
                return true;
            }
            if (element.ValueKind == JsonValueKind.String)
            {
                return double.TryParse(element.GetString().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            }
            return false;
        }
    }
}
