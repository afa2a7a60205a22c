/*
 * Shows a scrolling on-screen list of text messages, drawn with Unity's immediate-mode GUI, also
 * in edit mode. The static PrintScreen goes through Get to find or create the single instance and
 * appends to its bounded list, which OnGUI draws as cyan boxes on each GUI pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class DebugConsoleUI : MonoBehaviour
{
    const int MAX_ITEMS = 100;

    private List<string> _messageList = new List<string>();

    private Vector2 _scrollPos = Vector2.zero;

    private static DebugConsoleUI _instance;
    public static DebugConsoleUI Get
    {
        get
        {
            if (null == _instance)
            {
                _instance = UnityEngine.Object.FindObjectOfType<DebugConsoleUI>();
            }

            if (null == _instance)
            {
                _instance = new GameObject("_DebugConsoleUI").AddComponent<DebugConsoleUI>();
            }
            return _instance;
        }
    }

    public static void PrintScreen(string msg)
    {
        // Trims from the front once past MAX_ITEMS. At 101 items remainder is 0, so the add makes
        // 102; at 102 one item is removed before the add, so the list settles at 102.
        if (Get._messageList.Count > DebugConsoleUI.MAX_ITEMS)
        {
            int remainder = Get._messageList.Count - DebugConsoleUI.MAX_ITEMS - 1;

            if (remainder > 0)
            {
                Get._messageList.RemoveRange(0, remainder);
            }
        }
        Get._messageList.Add(msg);
    }

    private void OnGUI()
    {
        _scrollPos = GUILayout.BeginScrollView(_scrollPos);

        for (int i = 0; i < _messageList.Count; ++i)
        {
            GUI.contentColor = Color.cyan;
            GUILayout.Box(_messageList[i]);
        }
        GUILayout.EndScrollView();
    }

    private void OnDestroy()
    {
        if (_messageList != null)
        {
            _messageList.Clear();
            _messageList = null;
        }
    }
}
