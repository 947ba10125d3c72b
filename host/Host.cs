// The example host: does the engine's part for this game and no more. It starts in "menu", runs frames
// on commands read one a line from standard input, and `show` prints a text view of the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Names of the objects that `show` lists after "shown:" while they and all their parents are
    /// active.
    /// </summary>
    private static readonly string[] windows = { "options", "game over", "hint on screen", "hint in game", "grid" };

    public static void Main()
    {
        // The menu is loaded and has had one frame before the first command is read, so its
        // behaviours have already run Awake, Start and a first Update.
        Start();
        string line;
        // Stops once Engine.quit is set or standard input ends, since ReadLine then gives null.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line, Console.Out);
    }

    public static void Start()
    {
        // LoadScene finds a scene's builder by name in this dictionary, so these two are the only
        // scenes that can be loaded.
        Engine.scenes["menu"] = Scenes.BuildMenu;
        Engine.scenes["game"] = Scenes.BuildGame;
        Engine.quit = false;
        Engine.LoadScene("menu");
        Engine.Frame();
    }

    // Runs one command; those that change the input run a frame after it.
    public static void Run(string line, TextWriter output)
    {
        // Runs of spaces give no empty words, so a blank or all-space line has no words and
        // returns below without a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length == 0 ? "" : words[0])
            {
                case "":
                    return;
                case "mouse":
                    // A missing coordinate throws IndexOutOfRangeException before anything is set,
                    // and the catch below reports it.
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0f);
                    break;
                case "press":
                case "release":
                    // Key names match KeyCode ignoring case, so "press space" holds Space and
                    // marks it pressed; an unknown name throws ArgumentException, which is caught.
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[0] == "press");
                    break;
                case "scroll":
                    Input.scrollWheel = Number(words[1]);
                    break;
                case "click":
                    var button = Find<Button>(words[1]);
                    var toggle = Find<Toggle>(words[1]);
                    // Both are looked up by the same name: a Button wins, and only when there is
                    // none must a shown Toggle exist, whose isOn is flipped.
                    if (button)
                        button.onClick.Invoke();
                    else
                        Shown(toggle, words[1]).isOn = !toggle.isOn;
                    break;
                case "set":
                    // With no third word the value is empty, which clears an input field, while a
                    // dropdown or slider fails to parse it and the line is skipped.
                    var value = words.Length > 2 ? words[2] : "";
                    var input = Find<InputField>(words[1]);
                    var dropdown = Find<Dropdown>(words[1]);
                    if (input)
                        input.text = value;
                    else if (dropdown)
                        dropdown.value = int.Parse(value);
                    else
                        Shown(Find<Slider>(words[1]), words[1]).value = Number(value);
                    break;
                case "frames":
                    // Runs at most the given number of frames, stopping at a quit; a count of 0 or
                    // less runs none, and no extra frame follows.
                    for (int k = int.Parse(words[1]); k > 0 && !Engine.quit; k--)
                        Engine.Frame();
                    return;
                case "show":
                    Show(output);
                    return;
                default:
                    throw new FormatException("unknown command");
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            output.WriteLine("skipped '" + line + "': " + e.Message);
            return;
        }
        // This frame lets behaviours see the new input; Input.EndFrame then clears presses and
        // scroll, so each counts in this one frame only.
        Engine.Frame();
    }

    // The component of the first object in the scene that is shown and has it, by the object's name if given.
    public static T Find<T>(string name = null) where T: Component
    {
        // Goes through Engine.objects in creation order and takes the first match; destroyed
        // objects fail the `o &&` test, and controls inside a hidden window fail
        // activeInHierarchy.
        var found = Engine.objects.Find(o => o && o.activeInHierarchy && (name == null || o.name == name) && o.GetComponent<T>() != null);
        return found ? found.GetComponent<T>() : null;
    }

    private static T Shown<T>(T control, string name) where T: Component
    {
        // ArgumentException is one of the kinds Run catches, so a missing control becomes a
        // "skipped" line.
        if (!control)
            throw new ArgumentException("no " + typeof(T).Name + " " + name + " shown");
        return control;
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Show(TextWriter output)
    {
        output.WriteLine("scene " + Engine.sceneName + ", fade " + Find<Fading>().fadeDirection);

        var shown = new List<string>();
        var controls = new List<string>();
        foreach (var o in Engine.objects)
        {
            if (!o || !o.activeInHierarchy)
                continue;
            if (Array.IndexOf(windows, o.name) >= 0)
                shown.Add(o.name);
            foreach (var component in o.components)
            {
                var toggle = component as Toggle;
                var slider = component as Slider;
                var input = component as InputField;
                var dropdown = component as Dropdown;
                // A toggle prints "=on" or "=off", a slider its number, an input field its quoted
                // text, a dropdown its chosen option's text, and a button only its name.
                if (toggle || slider || input || dropdown || component is Button)
                    controls.Add(o.name + (toggle ? (toggle.isOn ? "=on" : "=off") : slider ? "=" + slider.value.ToString(CultureInfo.InvariantCulture)
                        : input ? "=\"" + input.text + "\"" : dropdown ? "=" + dropdown.options[dropdown.value].text : ""));
            }
        }
        output.WriteLine("shown: " + string.Join(", ", shown));
        output.WriteLine("controls: " + string.Join(" ", controls));

        var camera = Camera.main;
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera at ({0:0.00}, {1:0.00}) size {2:0.00}",
            camera.transform.position.x, camera.transform.position.y, camera.orthographicSize));

        var cardManager = Find<CardManager>();
        // Only the game scene has a CardManager, so in the menu the view ends at the camera line.
        if (cardManager == null)
            return;
        output.WriteLine("cards " + cardManager.cardsCountX + "x" + cardManager.cardsCountY + ", blocks " + cardManager.BlocksCount);
        var blocks = new Dictionary<Block, int>();
        foreach (var card in cardManager.cards)
        {
            if (!blocks.ContainsKey(card.block))
                blocks[card.block] = blocks.Count + 1;
            var screen = camera.WorldToScreenPoint(card.transform.position);
            output.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "card ({0}, {1}) at ({2:0}, {3:0}) turn {4} block {5} left {6} top {7} right {8} bottom {9}",
                card.i, card.j, screen.x, screen.y, card.transform.rotation.eulerAngles.z,
                blocks[card.block], Symbols(card.left), Symbols(card.top), Symbols(card.right), Symbols(card.bottom)));
        }
    }

    private static string Symbols(CardSide side)
    {
        // The digit sprites are named by their font character, so a side prints as its two
        // characters, or "-" when the left digit has no sprite (number 0, on the border) or is
        // disabled.
        return side.digitLeft.sprite && side.digitLeft.enabled ? side.digitLeft.sprite.name + side.digitRight.sprite.name : "-";
    }
}
