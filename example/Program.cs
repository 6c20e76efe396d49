/*
 * Drives the game from standard input: each line becomes a command that sets the engine's input
 * axes, mouse buttons or keys, or works a UI control, then runs one or more frames, and the
 * resulting scene state comes back as one status line. Main registers both scene builders and
 * loads the menu before printing the first status. Status therefore has to handle the menu scene,
 * where no player exists. It reads the static references that Scenes assigns while building.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads the menu, then reads the player's commands, one a line, and after each prints
/// what the player would see or feel.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load(0);
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Do(line));
    }

    /// <summary>Plays one command as the player's mouse and keys, and returns the status line.</summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word becomes a number or NaN, so the command word is always NaN and Numbers(1)
        // checks only the arguments; "move 1 0 abc" fails its guard and falls to the default case.
        float[] n = words.Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
        bool Numbers(int from) => n.Skip(from).All(float.IsFinite);

        switch (words.FirstOrDefault(), words.Length)
        {
            case ("move", 4) when Numbers(1):
                Engine.Axes["Horizontal"] = n[1];
                Engine.Axes["Vertical"] = n[2];
                // Run plays seconds / 0.02 frames, rounded: 1 gives 50 frames, 0.005 gives none.
                Engine.Run(n[3]);
                // A frame clears only the mouse axes, so without this the walk axes would keep
                // moving the player during later commands.
                Engine.Axes.Clear();
                break;
            case ("look", 3) when Numbers(1):
                Engine.Axes["Mouse X"] = n[1];
                Engine.Axes["Mouse Y"] = n[2];
                Engine.Frame();
                break;
            case ("left", 1):
            case ("right", 1):
                Engine.MouseButtons.Add(words[0] == "left" ? 0 : 1);
                Engine.Frame();
                break;
            case ("key", 2) when Enum.TryParse(words[1], out KeyCode key):
                Engine.Keys.Add(key);
                Engine.Frame();
                break;
            case ("wait", 2) when Numbers(1):
                Engine.Run(n[1]);
                break;
            case ("click", 2) when GameObject.Find(words[1])?.GetComponent<Button>() is Button button:
                button.onClick.Invoke();
                Engine.Frame();
                break;
            // Numbers(2) tests only the value, since the second word is the slider's name.
            case ("slide", 3) when Numbers(2) && GameObject.Find(words[1])?.GetComponent<Slider>() is Slider slider:
                slider.value = n[2];
                Engine.Frame();
                break;
            default:
                // Also reached by an empty line, a wrong word count or a failed guard; no frame
                // runs then.
                return $"unknown command: {line}";
        }
        return Status();
    }

    public static string Status()
    {
        // Build index 0 is the menu, where the player, camera and furnace do not exist.
        if (SceneManager.GetActiveScene().buildIndex == 0)
            return $"menu | volume {GameSettings.soundVolume:0.00}, music {Scenes.Music.volume:0.00}";

        Player player = Player.Instance;
        Transform eye = Camera.main.transform;
        Vector3 at = player.transform.position, look = eye.eulerAngles;
        // A ray of radius 0 along the view, up to 10 units, on every layer, ignoring triggers such
        // as the hut's warm zone.
        string ahead = Physics.SphereCast(eye.position, 0, eye.forward, out RaycastHit hit, 10, ~0, QueryTriggerInteraction.Ignore)
            ? $"{hit.collider.gameObject.name} {(hit.point - eye.position).magnitude:0.0}m ahead" : "nothing ahead";
        int sticks = Carried(Scenes.Sticks), wood = Carried(Scenes.Wood);
        // The axe wins while it is active, then sticks if any are held, else the wood count, which
        // may be 0.
        string hands = Scenes.Axe.activeSelf ? "axe" : sticks > 0 ? $"{sticks} sticks" : $"{wood} wood";
        Furnace fire = Furnace.Instance;
        // Pitch turns eulerAngles.x from 0..360 into -180..180, so 350 prints as -10.
        string status = $"game {Time.timeSinceLevelLoad:0.0}s | hp {player._hp:0.0} temp {player._temperature:0.0} {(player._isOutside ? "outside" : "inside")}"
            + $" | at {at} facing {look.y:0} pitch {(look.x > 180 ? look.x - 360 : look.x):0}, {ahead} | hands: {hands}"
            + $" | fire {fire.intensity:0.00} for {fire.fireDuration:0}s, light {Scenes.FireLight.intensity:0.00} | door {(HutDoor.Instance._isOpen ? "open" : "shut")}"
            + $" | ambient {RenderSettings.ambientLight.r:0.00} | snow {WeatherSystem.Instance.CurrentSnow:0.00} wind {WeatherSystem.Instance.CurrentWind:0.00}"
            + $" | frost {Scenes.Frost.color.a:0.00} red {Scenes.Blood.color.a:0.00}";
        return Scenes.GameOver.activeSelf ? $"{status} | GAME OVER, survived {Scenes.TimeText.text}" : status;
    }

    /// <summary>
    /// Counts the slots holding at least one child; Scenes gives each row three slots.
    /// </summary>
    private static int Carried(Transform slots) => slots.Cast<Transform>().Count(slot => slot.childCount > 0);
}
