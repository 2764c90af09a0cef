/*
 * Fills a dictionary from a CSV table by reflection. Each public field of the config class is
 * matched to a column by name, and each row becomes one new object whose matched fields SetField
 * converts from text. The object is then stored under the value of its key field. GetField turns a
 * field back into invariant-culture text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Assets.Scripts.Utils;

/// <summary>
/// 配置表读取:把Resources下的CSV表(首行为列名)按列名填进配置类的同名公有字段,
/// 再以keyName列的值为键放进字典。
/// </summary>
public static class RecordCSV
{
    /// <summary>
    /// path是Resources下不带扩展名的路径。withBaseFields为true时父类的公有字段(如ConfigBase的
    /// id、name、describe)也从表里读;为false时只读配置类自己声明的字段,
    /// 例如RoomConfig自己又声明了id,这样键列就不会有两个同名字段。
    /// 键重复时后面的行覆盖前面的。
    /// </summary>
    public static void ReadFromCsvFileFromResources<TKey, TValue>(string path, Dictionary<TKey, TValue> dic, string keyName, bool withBaseFields)
    {
        // A missing file logs an error and leaves dic unchanged.
        if (Resources.Load<TextAsset>(path) == null)
        {
            Log.Error("RecordCSV: config file {0} not found", path);
            return;
        }
        BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
        if (!withBaseFields)
        {
            flags |= BindingFlags.DeclaredOnly;
        }
        FieldInfo[] fieldInfos = typeof(TValue).GetFields(flags);
        FieldInfo keyField = null;
        foreach (FieldInfo field in fieldInfos)
        {
            // 父类与子类有同名字段时取子类声明的那个
            if (field.Name == keyName && (keyField == null || field.DeclaringType == typeof(TValue)))
            {
                keyField = field;
            }
        }
        if (keyField == null)
        {
            Log.Error("RecordCSV: {0} has no key field {1}", typeof(TValue).Name, keyName);
            return;
        }

        List<Dictionary<string, string>> rows = new CSVReader(path).AnalysisCSV();
        foreach (Dictionary<string, string> row in rows)
        {
            // Needs a public parameterless constructor; fields with no column in the row keep
            // their initial values.
            TValue record = (TValue)Activator.CreateInstance(typeof(TValue));
            foreach (FieldInfo field in fieldInfos)
            {
                string value;
                if (row.TryGetValue(field.Name, out value))
                {
                    SetField(record, field, value);
                }
            }
            // The key is read back from the filled record and converted by ChangeType; an int id
            // of 5 becomes "5" for a string key.
            TKey key = (TKey)Convert.ChangeType(keyField.GetValue(record), typeof(TKey), CultureInfo.InvariantCulture);
            dic[key] = record;
        }
    }

    /// <summary>
    /// 字段值转成字符串,SetField可以读回
    /// </summary>
    public static string GetField<TRECORD>(TRECORD record, FieldInfo field)
    {
        object value = field.GetValue(record);
        if (value == null)
        {
            return string.Empty;
        }
        if (value is IFormattable)
        {
            return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
        }
        return value.ToString();
    }

    /// <summary>
    /// 把字符串按字段类型转换后写入字段;空串写入该类型的默认值(字符串为空串)
    /// </summary>
    public static void SetField<TRECORD>(TRECORD record, FieldInfo field, string value)
    {
        Type type = field.FieldType;
        object result;
        if (type == typeof(string))
        {
            result = value ?? string.Empty;
        }
        else if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
        {
            // A blank cell gives 0, false, the enum's 0 value, or null for other reference types.
            result = type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        else if (type.IsEnum)
        {
            // Enum names match ignoring case, and an unknown name throws ArgumentException out of
            // the whole load.
            result = Enum.Parse(type, value.Trim(), true);
        }
        else if (type == typeof(bool))
        {
            string s = value.Trim();
            // Only "1" or "true" in any letter case count as true; anything else, such as "yes",
            // is false.
            result = s == "1" || string.Compare(s, "true", StringComparison.OrdinalIgnoreCase) == 0;
        }
        else
        {
            // Numbers parse with the invariant culture, so decimals use a dot whatever the device
            // locale, and unparsable text throws FormatException.
            result = Convert.ChangeType(value.Trim(), type, CultureInfo.InvariantCulture);
        }
        field.SetValue(record, result);
    }
}
