/*
 * Keeps one static buffer, shared by every caller, of at most Count messages, dropping the oldest
 * first. Each ScreenPrinter instance draws the whole buffer as one label across the lower half of
 * the screen.
 */
using System.Collections.Generic;

public class ScreenPrinter : UnityEngine.MonoBehaviour
{
    public static int Count = 20;

    private static List<string> msMessages = new List<string>();

    public static void Print(string message)
    {
        ScreenPrinter.msMessages.Add(message);

        // This is a loop rather than a single removal, so lowering Count trims all the surplus on
        // the next add; a Count of 0 leaves the buffer empty.
        while (ScreenPrinter.msMessages.Count > ScreenPrinter.Count)
        {
            ScreenPrinter.msMessages.RemoveAt(0);
        }
    }

    public static void PrintLine(string message)
    {
        ScreenPrinter.msMessages.Add(message + "\n");

        while (ScreenPrinter.msMessages.Count > ScreenPrinter.Count)
        {
            ScreenPrinter.msMessages.RemoveAt(0);
        }
    }

    void OnGUI()
    {
        string content = string.Empty;
        foreach (string message in ScreenPrinter.msMessages)
        {
            content += message;
        }

        // Screen.height is an int, so the division truncates: a height of 1081 gives a label
        // starting at y 541 with a height of 540.
        UnityEngine.GUI.Label(
            new UnityEngine.Rect(
            0.0f,
            UnityEngine.Screen.height - (UnityEngine.Screen.height / 2),
            UnityEngine.Screen.width,
            UnityEngine.Screen.height / 2),
            content);
    }
}
