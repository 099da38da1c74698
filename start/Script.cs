using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Cinemachine;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Runs the frame loop on input lines, one event a line: "&lt;frame&gt; key|mouse|button|click|set|show|end ...".
/// Frames run until the event's frame, then the event applies.
/// </summary>
public class Script
{
    /// <summary>
    /// Receives the hidden notices, unknown-event notices, show results and the messages of
    /// argument errors.
    /// </summary>
    private readonly TextWriter output;

    public Script(TextWriter _output)
    {
        output = _output;
    }

    /// <summary>Reads events until "end", the game's own quit or the end of the input, then quits as the engine's player does.</summary>
    public void Run(TextReader input)
    {
        string line;
        while ((line = input.ReadLine()) != null)
        {
            try
            {
                // Host.QuitRequested is checked after every line, so a quit raised by the frames
                // just run or by the event itself stops the reading.
                if (Apply(line) == false || Host.QuitRequested)
                    break;
            }
            catch (ArgumentException e)
            {
                // Find and Set report a bad path or control this way; the line is printed with the
                // message and reading goes on with the next line.
                output.WriteLine(line + ": " + e.Message);
            }
        }
        // Reached alike on "end", on the game's own quit and on the end of the input.
        Host.Exit();
    }

    /// <summary>Applies one line; false once the line is "end".</summary>
    public bool Apply(string line)
    {
        // Example: "  12 key space down" gives ["12","key","space","down"]. Blank or one-field
        // lines, and lines whose first field is not an integer, are skipped and reading continues.
        string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 2 || int.TryParse(parts[0], out int frame) == false)
            return true;

        // With Host.Frame at 10 and an event for frame 12, RunFrame runs twice. An event for a
        // frame already past applies at once on the current frame.
        while (Host.Frame < frame)
            Host.RunFrame();

        // Joins the fields after the kind with single spaces, so a path with spaces survives,
        // though runs of spaces shrink to one.
        string rest = string.Join(" ", parts.Skip(2));
        switch (parts[1])
        {
            case "end":
                return false;
            case "key":
                // Any fourth field other than "down" counts as up.
                Keyboard.current.SetKey(parts[2], parts[3] == "down");
                break;
            case "mouse":
                // Invariant culture, so "1.5" parses the same under any locale.
                Mouse.current.SetPosition(new Vector2(Number(parts[2]), Number(parts[3])));
                break;
            case "button":
                Mouse.current.SetButton(parts[2], parts[3] == "down");
                break;
            case "click":
                Button button = Find(rest).GetComponent<Button>();
                if (Shown(button, line))
                    button.onClick.Invoke();
                break;
            case "set":
                // The last field is the value and the fields between the kind and it form the
                // path. Example: "5 set Menu/Volume Slider 0.5" has 5 parts, so Take(2) gives the
                // path "Menu/Volume Slider" and the value "0.5".
                GameObject target = Find(string.Join(" ", parts.Skip(2).Take(parts.Length - 3)));
                if (Shown(target.GetComponent<Selectable>(), line))
                    Set(target, parts[parts.Length - 1]);
                break;
            case "show":
                output.WriteLine(Show(rest));
                break;
            default:
                output.WriteLine("unknown event: " + line);
                break;
        }
        return true;
    }

    /// <summary>
    /// Whether a player could reach the control: its object active in the hierarchy, the control enabled
    /// and interactable. Else prints that it is hidden, and the event does nothing.
    /// </summary>
    private bool Shown(Selectable _control, string _line)
    {
        // && binds tighter than ||, so a null control passes. Otherwise the active, enabled and
        // interactable checks must all hold.
        if (_control == null || _control.gameObject.activeInHierarchy && _control.enabled && _control.interactable)
            return true;
        output.WriteLine(_line + ": hidden (inactive or not interactable), ignored");
        return false;
    }

    private static float Number(string _text)
    {
        return float.Parse(_text, CultureInfo.InvariantCulture);
    }

    /// <summary>Finds an object by "Scene/Root/Child/..."; the scene part may be left out.</summary>
    public static GameObject Find(string _path)
    {
        string[] names = _path.Split('/');
        foreach (HostScene scene in Host.Scenes)
        {
            // For "Game/Canvas/Play" in scene "Game", first is 1 and the root must be "Canvas". In
            // any other scene, first is 0 and the root must be named "Game". A path that is only a
            // scene name skips that scene.
            int first = scene.Name == names[0] ? 1 : 0;
            if (first == names.Length)
                continue;
            foreach (GameObject root in scene.Roots)
            {
                if (root == null || root.name != names[first])
                    continue;
                Transform found = root.transform;
                // Descends one name at a time. A miss falls through to the next root with the same
                // name, then to the next scene.
                for (int i = first + 1; i < names.Length && found != null; i++)
                    found = Child(found, names[i]);
                if (found != null)
                    return found.gameObject;
            }
        }
        throw new ArgumentException("no object at " + _path);
    }

    private static Transform Child(Transform _parent, string _name)
    {
        // Looks only at direct children and takes the lowest-index match, so among duplicate names
        // the first child wins.
        for (int i = 0; i < _parent.childCount; i++)
        {
            if (_parent.GetChild(i).name == _name)
                return _parent.GetChild(i);
        }
        return null;
    }

    private static void Set(GameObject _object, string _value)
    {
        // The order decides for an object with several controls: a slider wins over a toggle, and
        // a toggle over a drop-down. bool.Parse accepts "true" in any letter case, and the
        // drop-down gets an option index.
        if (_object.TryGetComponent(out Slider slider))
            slider.value = Number(_value);
        else if (_object.TryGetComponent(out Toggle toggle))
            toggle.isOn = bool.Parse(_value);
        else if (_object.TryGetComponent(out TMP_Dropdown dropdown))
            dropdown.value = int.Parse(_value);
        else
            throw new ArgumentException(_object.name + " has no slider, toggle or drop-down");
    }

    /// <summary>What the object shows: active, position, text, colour, fill, value, sound.</summary>
    public static string Show(string _path)
    {
        GameObject shown = Find(_path);
        var text = new System.Text.StringBuilder(_path + ":");
        text.Append(" active=" + shown.activeInHierarchy);
        Vector3 position = shown.transform.position;
        // Prints up to three decimals in invariant culture: 1.23456 prints as 1.235 and 2 as 2.
        text.Append(FormattableString.Invariant($" position=({position.x:0.###}, {position.y:0.###})"));
        if (shown.transform is RectTransform rect)
            text.Append(FormattableString.Invariant($" anchored=({rect.anchoredPosition.x:0.###}, {rect.anchoredPosition.y:0.###})"));
        if (shown.TryGetComponent(out TMP_Text tmp))
            text.Append(" text=\"" + tmp.text + "\"");
        // An object with both text components reports two text entries.
        if (shown.TryGetComponent(out Text legacyText))
            text.Append(" text=\"" + legacyText.text + "\"");
        if (shown.TryGetComponent(out Graphic graphic))
            text.Append(FormattableString.Invariant($" colour=({graphic.color.r:0.###}, {graphic.color.g:0.###}, {graphic.color.b:0.###}, {graphic.color.a:0.###})"));
        if (shown.TryGetComponent(out Image image))
            text.Append(FormattableString.Invariant($" fill={image.fillAmount:0.###}"));
        if (shown.TryGetComponent(out Slider slider))
            text.Append(FormattableString.Invariant($" value={slider.value:0.###}"));
        if (shown.TryGetComponent(out Toggle toggle))
            text.Append(" value=" + toggle.isOn);
        if (shown.TryGetComponent(out TMP_Dropdown dropdown))
            text.Append(" value=" + dropdown.value);
        if (shown.TryGetComponent(out CinemachineVirtualCamera virtualCamera))
            text.Append(" follow=" + (virtualCamera.Follow != null ? virtualCamera.Follow.name : "none") + FormattableString.Invariant($" dutch={virtualCamera.m_Lens.Dutch:0.###}"));
        if (shown.TryGetComponent(out CinemachineFollowZoom zoom))
            text.Append(FormattableString.Invariant($" zoom={zoom.m_Width:0.###}"));
        if (shown.TryGetComponent(out CinemachineImpulseSource impulse))
            text.Append(FormattableString.Invariant($" impulse={impulse.LastImpulseForce:0.###} impulses={impulse.ImpulseCount}"));
        if (shown.TryGetComponent(out Volume volume) && volume.profile != null && volume.profile.TryGet(out Vignette vignette))
            text.Append(FormattableString.Invariant($" vignette={vignette.intensity.value:0.###}"));
        if (shown.TryGetComponent(out AudioSource source))
            text.Append(" clip=\"" + (source.clip != null ? source.clip.name : "") + "\" playing=" + source.isPlaying + FormattableString.Invariant($" volume={source.volume:0.###}")
                + " group=" + (source.outputAudioMixerGroup != null ? source.outputAudioMixerGroup.name : "none"));
        // Lists each exposed mixer parameter as "name value", for example "Music 0.8".
        if (shown.TryGetComponent(out AudioManager audio) && audio.AudioMixer != null)
            text.Append(" mixer=(" + string.Join(", ", audio.AudioMixer.Exposed.Select(v => v.Key + FormattableString.Invariant($" {v.Value:0.###}"))) + ")");
        // This first call discards labels gathered earlier, so the labels read afterwards come
        // only from this object's OnGUI.
        GUI.TakeLabels();
        Host.Send(shown, "OnGUI", null);
        foreach (string label in GUI.TakeLabels())
            text.Append(" label=\"" + label + "\"");
        return text.ToString();
    }
}
