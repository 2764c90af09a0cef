/*
 * Loads a text asset through Resources and turns its comma-separated text into one dictionary per
 * data row, keyed by the header names. AnalysisCSV splits the text into non-empty lines. It feeds
 * the first line to GetKeyValue, which builds a map from 1-based column number to header name, and
 * passes every later line to AnalysisLine. Both walk a line with ParseCSVField, which keeps a
 * cursor on the last separator it consumed, and FindSingleQuote finds the end of a quoted field.
 * The header map is the only state shared between the row parses.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// csv读取方法,分隔符必须为",",标识开始和结束
/// </summary>
namespace Assets.Scripts.Utils
{
    class CSVReader
    {
        private TextAsset text;
        private Encoding decode;
        public CSVReader(string filename, Encoding enc = null)
        {
            if (enc == null)
            {
                decode = Encoding.UTF8;
            }
            // The asset is loaded once here, and AnalysisCSV reads text.text again on every call.
            text = Resources.Load<TextAsset>(filename);
        }
        //读取CSV表格，并将每行存储到字典中
        public List<Dictionary<string, string>> AnalysisCSV()
        {
            List<Dictionary<string, string>> retDic = new List<Dictionary<string, string>>();
            Dictionary<int, string> keyValue = new Dictionary<int, string>();
            bool isFirst = true;
            // Splits on CRLF, LF or CR line endings and drops empty lines.
            string[] lines = text.text.Split(new string[] { "\r\n", "\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                if (isFirst == true)
                {
                    GetKeyValue(lines[i], ref keyValue);
                }
                else
                {
                    // A data row whose first character is 0 is skipped and yields no dictionary.
                    if (string.Compare(lines[i].Substring(0, 1), "0") == 0)
                        continue;
                    Dictionary<string, string> tempDictionary = AnalysisLine(lines[i], ref keyValue);
                    retDic.Add(tempDictionary);
                }
                isFirst = false;
            }
            return retDic;
        }

        Dictionary<string, string> AnalysisLine(string data, ref Dictionary<int, string> keyValue)
        {
            Dictionary<string, string> _dictionary = new Dictionary<string, string>();
            int pos = -1;
            // Columns are counted from 1 to match the indexes GetKeyValue stored, so a field whose
            // column has no header name is dropped.
            int count = 1;
            while (pos < data.Length)
            {
                string field = ParseCSVField(data, ref pos);
                if (keyValue.ContainsKey(count))
                    _dictionary.Add(keyValue[count], field);
                count++;
            }
            return _dictionary;
        }
        //处理表格第一行
        void GetKeyValue(string data, ref Dictionary<int, string> keyValue)
        {
            int pos = -1;
            int index = 1;
            while (pos < data.Length)
            {
                string strKey = ParseCSVField(data, ref pos);
                // A repeated header name is dropped, and its column is skipped in data rows.
                if (keyValue.ContainsValue(strKey))
                {
                    Debug.Log("This element with the same key already exists");
                    index++;
                    continue;
                }
                keyValue.Add(index, strKey);
                index++;
            }
        }

        /// <summary>
        /// startSeparatorPosition points at the separator before the field and starts at -1. On
        /// return it points at the separator after the field, or at or past data.Length when the
        /// line is done. For "a,b" it returns "a" from -1 and leaves 1, then returns "b" and leaves
        /// 3, which ends the caller's loop. A line ending in a comma gets one more empty field from
        /// the first branch.
        /// </summary>
        string ParseCSVField(string data, ref int startSeparatorPosition)
        {
            if (startSeparatorPosition == data.Length - 1)
            {
                startSeparatorPosition = startSeparatorPosition + 1;
                return string.Empty;
            }
            int fromPos = startSeparatorPosition + 1;
            if (data[fromPos] == '\"')
            {
                if (fromPos == data.Length - 1)
                {
                    startSeparatorPosition = fromPos + 1;
                    return "\"";
                }
                // For "x""y",z the closing quote is at 5, so the text between the quotes is x""y,
                // the doubled quote becomes one, and the cursor moves to 6, the comma. With no
                // closing quote the field runs to the end of the line.
                int nextSingleQuote = FindSingleQuote(data, fromPos + 1);
                startSeparatorPosition = nextSingleQuote + 1;
                return data.Substring(fromPos + 1, nextSingleQuote - fromPos - 1).Replace("\"\"", "\"");
            }

            // Unquoted fields are taken as they are, with no trimming and no special handling of
            // quote characters inside them.
            int nextComma = data.IndexOf(',', fromPos);
            if (-1 == nextComma)
            {
                startSeparatorPosition = data.Length;
                return data.Substring(fromPos);
            }
            else
            {
                startSeparatorPosition = nextComma;
                return data.Substring(fromPos, nextComma - fromPos);
            }
        }

        /// <summary>
        /// Scans from startFrom for a quote that is not followed by another quote, stepping over
        /// each doubled pair, and returns data.Length when none is found.
        /// </summary>
        int FindSingleQuote(string data, int startFrom)
        {
            int i = startFrom - 1;
            while (++i < data.Length)
            {
                if (data[i] == '\"')
                {
                    if (i < data.Length - 1 && data[i + 1] == '\"')
                    {
                        i++;
                        continue;
                    }
                    return i;
                }
            }

            return i;
        }
    }
}
