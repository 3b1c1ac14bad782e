// The host's part (player), standing in for Unity's player: sets the screen size and the data
// folder, builds the scene (SceneBuilder), then runs frames on typed commands read from standard
// input, one a line:
//   frames N | wait S | touch X Y | drag X Y | release | click NAME | slide NAME VALUE | screen | tree | quit
// (click presses a button or flips a toggle; slide drags a slider to VALUE; tree prints the
// template tree the markup built)
// Debug.Log output goes to standard output ("[Log] ...", "[Warning] ...", "[Error] ...").
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const int FramesPerSecond = 50;

    private static Vector3 sPointer;

    public static int Main(string[] args)
    {
        var scene = new SceneBuilder { DataPath = Path.Combine(Environment.CurrentDirectory, "data") };
        try
        {
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--data": scene.DataPath = Path.GetFullPath(value); i++; break;
                    case "--width": scene.Width = int.Parse(value, CultureInfo.InvariantCulture); i++; break;
                    case "--height": scene.Height = int.Parse(value, CultureInfo.InvariantCulture); i++; break;
                    case "--mode": scene.Mode = ParseMode(value); i++; break;
                    case "--net": scene.NetBase = value; i++; break;
                    case "--seed": UnityEngine.Random.InitState(int.Parse(value, CultureInfo.InvariantCulture)); i++; break;
                    default:
                        Console.Error.WriteLine("usage: player [--data DIR] [--width W --height H] [--mode Normal|Timer|Blitz|LimitMove|TimeGeneration] [--net BASE-URL] [--seed N]");
                        return 2;
                }
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
        {
            Console.Error.WriteLine(e.Message);
            return 2;
        }

        scene.Build();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            if (words[0] == "quit")
                break;
            try
            {
                Run(words, line.Trim());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                Debug.LogError("bad command: " + line.Trim());
            }
            catch (Exception e)
            {
                // As Unity's player does, an exception is logged and the game goes on.
                Debug.LogError(e.ToString());
            }
            if (Application.QuitRequested)
                return 0;
        }
        Engine.Pause(true);
        return 0;
    }

    private static GameMode ParseMode(string value)
    {
        GameMode mode;
        if (Enum.TryParse(value, true, out mode) || Enum.TryParse(value + "Mode", true, out mode))
            return mode;
        throw new ArgumentException("unknown mode: " + value);
    }

    private static void Run(string[] words, string line)
    {
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "wait":
                Frames((int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * FramesPerSecond));
                break;
            case "touch":
            case "drag":
                sPointer = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                Input.SetPointer(sPointer, true);
                Frames(1);
                break;
            case "release":
                Input.SetPointer(sPointer, false);
                Frames(1);
                break;
            case "click":
                Click(line.Substring(line.IndexOf(' ') + 1).Trim());
                break;
            case "tree":
                ScreenReport.PrintTree(Console.Out);
                break;
            case "slide":
                Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "screen":
                ScreenReport.Print(Console.Out);
                break;
            default:
                Debug.LogError("unknown command: " + line);
                break;
        }
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.QuitRequested; i++)
            Engine.Frame();
    }

    // The event system's part for a slider: it is dragged to VALUE.
    private static void Slide(string name, float value)
    {
        foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            if (string.Equals(slider.gameObject.name, name, StringComparison.OrdinalIgnoreCase) && slider.IsInteractable())
            {
                slider.value = value;
                return;
            }
        }
        Debug.LogError("slide: no active slider " + name);
    }

    // The event system's part: a click reaches the Button of the active object named NAME.
    private static void Click(string name)
    {
        Button match = null;
        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (string.Equals(button.gameObject.name, name, StringComparison.OrdinalIgnoreCase))
            {
                match = button;
                if (button.gameObject.name == name)
                    break;
            }
        }
        if (match == null)
        {
            // A toggle takes a click too
            foreach (var toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
            {
                if (string.Equals(toggle.gameObject.name, name, StringComparison.OrdinalIgnoreCase))
                {
                    if (!toggle.Press())
                        Debug.LogError("click: toggle " + name + " is not interactable");
                    return;
                }
            }
            Debug.LogError("click: no active button " + name);
            return;
        }
        if (!match.Press())
            Debug.LogError("click: button " + name + " is not interactable");
    }
}
