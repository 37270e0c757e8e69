/*
 * Reads one command per input line and turns it into engine input: wait advances frames, move and
 * click queue right and left clicks, press queues a button press, show prints what is active, and
 * quit stops. Boot registers both scene builders once and loads a scene. Each command that queues
 * input then steps one frame so that the input takes effect.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Loads Menu, then plays one typed command a line until quit, the end of the input or Application.Quit.
Commands.Boot("Menu");
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    try
    {
        if (!Commands.Run(line))
        {
            break;
        }
    }
    catch (InvalidOperationException e)
    {
        // Unknown commands and failed Find lookups land here; the message is printed and the next
        // line is read.
        Console.WriteLine(e.Message);
    }
    catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
    {
        // For example "move 3" indexes a missing word, and "wait x" fails to parse.
        Console.WriteLine("missing or wrong arguments: " + line);
    }
}

/// <summary>
/// The player's devices: waits, right clicks on the world, left clicks on objects and buttons, and
/// the screen.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Keeps the scene builders from being added again when Boot is called more than once.
    /// </summary>
    static bool registered;

    public static void Boot(string scene)
    {
        if (!registered)
        {
            Engine.AddScene("Menu", Scenes.Menu);
            Engine.AddScene("Game", Scenes.Game);
            registered = true;
        }
        Engine.Boot(scene);
    }

    // Returns false once the game has ended.
    public static bool Run(string line)
    {
        // A blank line gives no words, so FirstOrDefault is null and the null case does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // Seconds become 0.02 s frames, rounded to even: "wait 1" runs 50 steps, while
                // "wait 0.01" rounds 0.5 to 0 and runs none. A quit during the wait stops it
                // early.
                for (int i = 0; i < Math.Round(Number(words[1]) / 0.02f) && !Engine.quit; i++)
                {
                    Engine.Step();
                }
                break;
            case "move":
                Engine.Click(1, Number(words[1]), Number(words[2]));
                Engine.Step();
                break;
            case "click":
                // Always the first match; the object's world x and z are passed as the click's
                // screen point.
                Vector3 point = Find<Transform>(words[1], 1).position;
                Engine.Click(0, point.x, point.z);
                Engine.Step();
                break;
            case "press":
                // An optional third word picks the nth button of that name, as in "press Exit 2".
                Engine.Press(Find<Button>(words[1], words.Length > 2 ? int.Parse(words[2]) : 1));
                Engine.Step();
                break;
            case "show":
                Console.Write(Screen());
                break;
            case "quit":
                return false;
            case null:
                break;
            default:
                throw new InvalidOperationException("unknown command: " + words[0]);
        }
        return !Engine.quit;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // The nth active object of that name that holds a T.
    public static T Find<T>(string name, int n) where T : Component
    {
        // Which object counts as nth follows FindObjectsOfType's order; an n of zero or less skips
        // nothing and gives the first.
        T found = Object.FindObjectsOfType<T>().Where(c => c.gameObject.name == name).Skip(n - 1).FirstOrDefault();
        return found ?? throw new InvalidOperationException("no active " + name);
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder(FormattableString.Invariant($"scene {SceneManager.GetActiveScene().name}, time {Time.time:0.00}\n"));
        screen.Append("buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)) + "\n");
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)))
        {
            screen.Append($"text {text.gameObject.name}: {text.text}\n");
        }
        foreach (Image image in Object.FindObjectsOfType<Image>().Where(i => i.sprite != null))
        {
            screen.Append($"image {image.gameObject.name}: {image.sprite.name}");
            screen.Append(image.fillAmount < 1 ? FormattableString.Invariant($" fill {image.fillAmount:0.00}") : "");
            screen.Append(image.color.a < 1 ? FormattableString.Invariant($" alpha {image.color.a:0.00}") : "");
            screen.Append('\n');
        }
        foreach (Animator animator in Object.FindObjectsOfType<Animator>().Where(a => a.lastTrigger != null))
        {
            screen.Append($"animator {animator.gameObject.name}: {animator.lastTrigger}\n");
        }
        foreach (string sound in Engine.sounds)
        {
            screen.Append($"sound {sound}\n");
        }
        // Clearing here makes each show list only the sounds played since the previous show or
        // boot.
        Engine.sounds.Clear();
        foreach (CharacterStats character in Object.FindObjectsOfType<CharacterStats>())
        {
            screen.Append($"{character.gameObject.name} at {character.transform.position}\n");
        }
        return screen.ToString();
    }
}
