// Stands in for the Facebook SDK example scenes' helpers: MenuBase, the base of the example menus
// (an immediate-mode menu; the engine stand-in draws nothing, so its buttons are never pressed),
// and LogView, the examples' log.
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        /// <summary>The line the menu shows about the last thing done.</summary>
        protected string Status { get; set; }

        /// <summary>The raw text of the last result.</summary>
        protected string LastResponse { get; set; }

        protected abstract void GetGui();

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        /// <summary>Shows the label; nothing is typed, so the text stays as it is.</summary>
        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label + text);
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
            {
                LastResponse = string.Empty;
                Status = "Null Response";
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                LastResponse = result.RawResult;
                Status = "Error - Check log for details";
            }
            else if (result.Cancelled)
            {
                LastResponse = result.RawResult;
                Status = "Cancelled - Check log for details";
            }
            else
            {
                LastResponse = result.RawResult;
                Status = "Success - Check log for details";
            }
            LogView.AddLog(Status + ": " + LastResponse);
        }
    }

    public static class LogView
    {
        static readonly List<string> lines = new List<string>();

        public static void AddLog(string log)
        {
            lines.Add(log);
            Debug.Log(log);
        }
    }
}
