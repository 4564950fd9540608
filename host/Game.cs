// The engine's and the player's part, shared by the start and the tests: load a scene, run frames, and the typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Game
{
    // What the scenes wire to a slider's release (an EventTrigger's PointerUp in the Unity scene).
    public static readonly Dictionary<Slider, Action> Released = new Dictionary<Slider, Action>();

    /// <summary>
    /// Everything a previous start may have left is reset before the scene loads: engine, Photon
    /// server, owned purchases and the ad result. Slider releases are cleared too, because scene
    /// builds add to Released. Then `settle` seconds of frames run so the scene's start-up work is
    /// done before the first command.
    /// </summary>
    public static void Start(string scene, float settle = 1f, bool paced = false)
    {
        Engine.Reset();
        PhotonServer.Reset();
        OnePF.OpenIAB.ResetOwned();
        // Ads report ready and finish with Finished, so a shown ad ends as a completed view unless
        // a test sets NextResult otherwise.
        UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
        UnityEngine.Advertisements.Advertisement.Ready = true;
        Released.Clear();
        Scenes.Register();
        Engine.LoadScene(scene);
        Run(settle, paced);
    }

    public static void Run(float seconds, bool paced = false)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // The frame count is the time divided by one frame, rounded: with a deltaTime of 0.02, one
        // second gives 50 frames. Less than half a frame gives 0, and the loop also stops early
        // once quit is requested.
        int frames = Mathf.RoundToInt(seconds / Time.deltaTime);
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
            if (paced)
            {
                // This is the target time for i+1 frames minus the time actually used. For
                // example, at 0.02 s per frame, after frame i=2 the target is 60 ms; with 45 ms
                // elapsed it sleeps 15. When behind, it doesn't sleep, so later frames catch up.
                int ahead = (int)((i + 1) * Time.deltaTime * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0)
                    System.Threading.Thread.Sleep(ahead);
            }
        }
    }

    public static void Command(string line, bool paced = false)
    {
        // Empty entries are dropped, so repeated spaces don't shift the arguments. A missing
        // argument throws on the array index, and the caller reports it.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            // For press, every remaining word is joined, so button names with spaces work. For
            // type, only the second word is the field name and the rest is the text, with runs of
            // spaces collapsed to one.
            case "press": Press(string.Join(" ", words.Skip(1))); break;
            case "type": Type(words[1], string.Join(" ", words.Skip(2))); break;
            case "slide": Slide(words[1], number(words[2])); break;
            case "tap": Input.QueueTap(number(words[1]), number(words[2])); break;
            case "swipe": Input.QueueSwipe(number(words[1]), number(words[2]), number(words[3]), number(words[4])); break;
            case "drag": Drag(words[1], number(words[2]), number(words[3])); break;
            // wait, quit and unknown words return without the extra 0.1 s of frames that every
            // other command gets.
            case "wait": Run(number(words[1]), paced); return;
            case "join": PhotonServer.AddPlayer(); break;
            case "screen": foreach (string s in Screen()) Console.WriteLine(s); break;
            case "quit": Application.Quit(); return;
            default: Console.WriteLine("Unknown command: " + words[0]); return;
        }
        Run(0.1f, paced);
    }

    private static float number(string s)
    {
        // The invariant culture makes "0.5" parse the same under any system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    private static T active<T>(string name) where T : Component
    {
        // Returns the first component of that type whose object name matches exactly, or null when
        // there is none.
        return Engine.All<T>().FirstOrDefault(c => c.name == name);
    }

    public static void Press(string name)
    {
        Button button = active<Button>(name);
        // A button that exists but is disabled or not interactable is ignored. Only a missing
        // button falls back to GUI.Press.
        if (button != null && button.enabled && button.interactable)
            button.onClick.Invoke();
        else if (button == null)
            GUI.Press(name);
    }

    public static void Type(string name, string text)
    {
        InputField field = active<InputField>(name);
        field.text = text;
        // The text is set first and then end-of-edit fires with the same text, as when the player
        // finishes typing.
        field.onEndEdit.Invoke(text);
    }

    public static void Slide(string name, float value)
    {
        Slider slider = active<Slider>(name);
        slider.value = value;
        // The release action runs only for sliders that a scene registered in Released.
        if (Released.TryGetValue(slider, out Action release))
            release();
    }

    public static void Drag(string name, float x, float y)
    {
        // Unlike the other commands, this finds any Transform by name, and First throws when none
        // matches.
        GameObject go = Engine.All<Transform>().First(t => t.name == name).gameObject;
        PointerEventData data = new PointerEventData(EventSystem.current) { position = new Vector2(x, y) };
        // The pointer counts as over UI only for the length of the drag, and is cleared once the
        // end handlers have run.
        EventSystem.pointerOverUI = true;
        Input.SetMousePosition(x, y);
        // Begin, drag and end handlers all receive the same event data at one position, in that
        // order.
        foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
        foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        EventSystem.pointerOverUI = false;
    }

    public static List<string> Screen()
    {
        // Only enabled Text components are listed, each prefixed with its path from the root.
        return Engine.All<Text>().Where(t => t.enabled).Select(t => path(t.transform) + ": " + t.text).ToList();
    }

    private static string path(Transform t)
    {
        // Builds the path recursively from the root down, for example Canvas/PlayerInfo/Gold.
        return t.parent == null ? t.name : path(t.parent) + "/" + t.name;
    }
}
