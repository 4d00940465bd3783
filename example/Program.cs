/*
 * Registers GameScene.Build under the scene name and loads the scene. It then reads standard input
 * a line at a time, echoes each line after "> " and hands its words to Execute. Execute turns each
 * command into input state, a button click, a run of the player loop or a broadcast pause message.
 * A malformed line is reported and skipped, and the program ends when input ends.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the game's one scene, then plays it from commands read one
/// a line from standard input until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        SceneManager.Register(GameScene.NAME, GameScene.Build);
        SceneManager.LoadScene(GameScene.NAME);
        PlayerLoop.Frame();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                // Splitting into at most three words keeps spaces in the last one, so "type
                // GAME_MENU_name_field Big Fish" gives the text "Big Fish". An empty line gives no
                // words and does nothing.
                Execute(line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
            {
                // These exceptions come from a missing argument, a number that float.Parse
                // rejects, or a tag with no active object. Any other exception still ends the
                // program.
                Console.WriteLine("bad command: " + line);
            }
        }
    }

    private static void Execute(string[] words)
    {
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "type":
                GameObject.FindWithTag(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                break;
            case "click":
                Click(words[1]);
                break;
            case "touch":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                Input.held = true;
                break;
            case "release":
                Input.held = false;
                break;
            case "wait":
                PlayerLoop.Run(Number(words[1]));
                break;
            case "pause":
                PlayerLoop.Broadcast("OnApplicationPause", true);
                break;
            case "resume":
                PlayerLoop.Broadcast("OnApplicationPause", false);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>
    /// Clicks the button only while it is on screen: active, enabled and under no disabled Canvas.
    /// </summary>
    public static void Click(string tag)
    {
        GameObject obj = GameObject.FindWithTag(tag);
        Button button = obj ? obj.GetComponent<Button>() : null;
        bool onScreen = button != null && button.enabled;
        // Walks from the button's object up through every parent and stops at the first disabled
        // Canvas. If FindWithTag finds no active object, button stays null and only the message is
        // printed.
        for (Transform t = obj ? obj.transform : null; onScreen && t != null; t = t.parent)
        {
            Canvas canvas = t.GetComponent<Canvas>();
            onScreen = canvas == null || canvas.enabled;
        }
        if (!onScreen)
        {
            Console.WriteLine("nothing clicked: " + tag + " is not on screen");
            return;
        }
        button.onClick.Invoke();
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
