/*
 * Collects debug text for on-screen display and forwards other messages to the Unity console. The
 * GUILog methods and the LogCallback event go through a single DebugID found in the scene on first
 * use, while Log and LogFormat only format and call Debug.Log, so they need no instance.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

[AddComponentMenu("Util/DebugID")]
public class DebugID : MonoBehaviour
{
    private static DebugID s_Instance;
    
    #region LogCallbacks

    public delegate string GetStringDelegate();

    /// <summary>
    /// Subscribing forwards to the scene instance's private event, so it throws when no DebugID
    /// exists.
    /// </summary>
    public static event GetStringDelegate LogCallback
    {
        add { Instance.m_LogCallbacks += value; }
        remove { Instance.m_LogCallbacks -= value; }
    }

    private event GetStringDelegate m_LogCallbacks;

    #endregion

    private ArrayList m_Messages = new ArrayList();

    /// <summary>
    /// Found once with FindObjectOfType and cached; throws InvalidOperationException when the scene
    /// has none.
    /// </summary>
    private static DebugID Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = (DebugID) FindObjectOfType(typeof (DebugID));
            
                if (s_Instance == null)
                {
                    throw (new InvalidOperationException("Nie ma na scenie odpowiedniego obiektu!"));
                }
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Each argument is followed by a space, e.g. GUILog("hp", 5) stores "hp 5 "; nothing in this
    /// class removes stored messages.
    /// </summary>
    public static void GUILog(params object[] data)
    {
        var sb = new StringBuilder();

        foreach (object obj in data)
        {
            sb.Append(obj).Append(" ");            
        }

        Instance.m_Messages.Add(sb.ToString());
    }

    public static void GUILogFormat(string format, params object[] data)
    {
        string msg = string.Format(format, data);
        Instance.m_Messages.Add(msg);
    }    

    public static void Log(params object[] data)
    {
        var sb = new StringBuilder();

        foreach (object obj in data)
        {
            sb.Append(obj).Append(" ");
        }

        Debug.Log(sb);
    }

    public static void LogFormat(string format, params object[] data)
    {
        string msg = string.Format(format, data);
        Debug.Log(msg);
    }
}
