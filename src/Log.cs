/*
 * Sends formatted messages to Unity's console at error, info or warning level, and logs an
 * exception's full ToString text as an error.
 */
using System;
using UnityEngine;

/// <summary>
/// 日志输出:带格式参数的错误、信息、警告,以及异常
/// </summary>
public static class Log
{
    public static void Error(string format, params object[] args)
    {
        Debug.LogError(Format(format, args));
    }

    public static void Info(string format, params object[] args)
    {
        Debug.Log(Format(format, args));
    }

    public static void Warning(string format, params object[] args)
    {
        Debug.LogWarning(Format(format, args));
    }

    public static void Exception(Exception ex)
    {
        Debug.LogError(ex.ToString());
    }

    // 没有参数时原样输出,文本里的花括号不当作格式符
    static string Format(string format, object[] args)
    {
        if (args == null || args.Length == 0)
        {
            return format;
        }
        // If the format has a placeholder index at or past args.Length, string.Format throws a
        // FormatException.
        return string.Format(format, args);
    }
}
