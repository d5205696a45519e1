// Stand-in for native popups: a dialog stays open until the host presses one of its buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TheNextFlow.UnityPlugins
{
    public static class MobileNativePopups
    {
        static readonly List<(string[] labels, Action[] actions)> open = new List<(string[], Action[])>();

        internal static void HostReset() { open.Clear(); }

        public static void OpenAlertDialog(string title, string message, string leftLabel, string rightLabel, Action leftAction, Action rightAction)
        {
            open.Add((new[] { leftLabel, rightLabel }, new[] { leftAction, rightAction }));
            Debug.Log("dialog \"" + title + "\" \"" + message + "\" [" + leftLabel + "] [" + rightLabel + "]");
        }

        // Presses the button of the newest open dialog that has it; false if none has.
        public static bool Press(string label)
        {
            for (int i = open.Count - 1; i >= 0; i--)
            {
                int b = Array.IndexOf(open[i].labels, label);
                if (b >= 0)
                {
                    Action action = open[i].actions[b];
                    open.RemoveAt(i);
                    Debug.Log("dialog press [" + label + "]");
                    action?.Invoke();
                    return true;
                }
            }
            return false;
        }
    }
}
