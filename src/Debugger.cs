/*
 * Wraps Unity logging behind a switch. Every method does nothing unless Def.GAME_MODE is Debug and
 * IsActive is true, so other modes emit no logs through it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Debugger
{
    /// <summary>
    /// Defaults to on; SetActive can silence logging even in Debug mode.
    /// </summary>
    static bool IsActive = true;

    public static void SetActive(bool active)
    {
        IsActive = active;
    }

    static bool LogControl()
    {
        if (Def.GAME_MODE == Def.GameMode.Debug)
        {
            return IsActive;
        }
        return false;
    }

    public static void Log(string content)
    {
        if (LogControl())
        {
            UnityEngine.Debug.Log(content);
        }
    }

    public static void LogWarning(string content)
    {
        if (LogControl())
        {
            UnityEngine.Debug.LogWarning(content);
        }
    }

    public static void LogError(string content)
    {
        if (LogControl())
        {
            UnityEngine.Debug.LogError(content);
        }
    }

    public static void LogFormat(string format, params object[] args)
    {
        if (LogControl())
        {
            UnityEngine.Debug.LogFormat(format, args);
        }
    }

    /// <summary>
    /// Appends the line to an on-screen Text, whereas ConsoleClearLog replaces the whole content
    /// with the one line.
    /// </summary>
    public static void ConsoleLog(string content, Text text)
    {
        if (LogControl())
        {
            text.text += content + "\n";
        }
    }

    public static void ConsoleClearLog(string content, Text text)
    {
        if (LogControl())
        {
            text.text = content + "\n";
        }
    }
}
