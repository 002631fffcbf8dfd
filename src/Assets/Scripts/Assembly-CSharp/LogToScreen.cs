/*
 * Collects log messages through Application.logMessageReceived, keeps only the newest 20, and
 * shows them as GUI labels while m_DrawWindow is on.
 */
using System.Collections.Generic;
using UnityEngine;

public class LogToScreen : MonoBehaviour
{
    public bool m_DrawWindow = false;
    private List<string> m_Lines = new List<string>();

    private void Awake()
    {
        Application.logMessageReceived += OnLog;
    }

    private void OnLog(string Condition, string StackTrace, LogType Type)
    {
        m_Lines.Add(Type + ": " + Condition);
        // On the 21st message the oldest is dropped.
        if (m_Lines.Count > 20)
            m_Lines.RemoveAt(0);
    }

    private void OnGUI()
    {
        if (!m_DrawWindow)
            return;
        for (int i = 0; i < m_Lines.Count; i++)
        {
            GUILayout.Label(m_Lines[i]);
        }
    }
}
