using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the engine's part: builds the scene, then reads the player's input, one event a line:
/// click NAME, key KEY, wait SECONDS (frames of 1/30 s) and show.
/// </summary>
public class Program
{
    private const float FRAME = 1f / 30f;

    public static void Main()
    {
        Run(Console.In);
    }

    public static void Run(TextReader input)
    {
        Engine.Clear();
        Scene.Build();

        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = (words.Length > 1) ? words[1].Trim() : string.Empty;
            GameObject go;
            KeyCode key;
            float seconds;
            if (words[0] == "click" && Scene.objects.TryGetValue(argument, out go))
            {
                // NGUI sends OnClick to the object under the touch.
                go.SendMessage("OnClick");
            }
            else if (words[0] == "key" && argument.Length == 1 && char.IsLetter(argument[0]) && Enum.TryParse(argument, true, out key))
            {
                Engine.PressKey(key);
            }
            else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                for (int i = 0; i < Math.Round(seconds / FRAME); i++)
                {
                    Engine.Frame(FRAME);
                }
            }
            else if (words[0] == "show")
            {
                Console.WriteLine("view: " + MenuController.GetInstance().currentView);
                foreach (GameObject view in Scene.views)
                {
                    show(view.transform, string.Empty);
                }
            }
            else if (words[0] != string.Empty)
            {
                Console.WriteLine("error: unknown input: " + line);
            }
        }
    }

    // Each active object with its sprite name or label text, its children indented below it.
    private static void show(Transform t, string indent)
    {
        if (!t.gameObject.active)
        {
            return;
        }
        StringBuilder text = new StringBuilder(indent + t.gameObject.name);
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && sprite.enabled)
        {
            text.Append(" sprite " + sprite.spriteName);
        }
        UILabel label = t.GetComponent<UILabel>();
        if (label != null && label.enabled)
        {
            text.Append(" label \"" + label.text + "\"");
        }
        Console.WriteLine(text);
        foreach (GameObject child in Scene.objects.Values)
        {
            if (child.transform.parent == t)
            {
                show(child.transform, indent + "  ");
            }
        }
    }
}
