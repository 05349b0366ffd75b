// Stand-in for MiniJSON (the JSON helper shipped with ShareSDK), written for this project from its
// callers in UICtrl.cs: real JSON through System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

public static class MiniJSON
{
    private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public static string jsonEncode(object json)
    {
        return JsonSerializer.Serialize(ToTree(json), s_Options);
    }

    // Dictionaries become string-keyed objects (a Hashtable's keys sorted, as it has no order), lists
    // arrays; strings, numbers, bools and null stay; anything else is written as its text.
    private static object ToTree(object value)
    {
        if (value == null || value is string || value is bool)
        {
            return value;
        }
        if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
            || value is long || value is ulong || value is float || value is double || value is decimal)
        {
            return value;
        }
        IDictionary dict = value as IDictionary;
        if (dict != null)
        {
            List<string> keys = new List<string>();
            Dictionary<string, object> byKey = new Dictionary<string, object>();
            foreach (DictionaryEntry entry in dict)
            {
                string key = Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture);
                keys.Add(key);
                byKey[key] = ToTree(entry.Value);
            }
            if (value is Hashtable)
            {
                keys.Sort(StringComparer.Ordinal);
            }
            Dictionary<string, object> obj = new Dictionary<string, object>();
            foreach (string key in keys)
            {
                obj[key] = byKey[key];
            }
            return obj;
        }
        IEnumerable list = value as IEnumerable;
        if (list != null)
        {
            List<object> array = new List<object>();
            foreach (object item in list)
            {
                array.Add(ToTree(item));
            }
            return array;
        }
        return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
