// What a player can do in the host: press a button, let time pass, look at the screen.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Presses the active button of that name (the topmost when several are shown); none while the screen lock covers the screen.</summary>
    public static bool Click(string name)
    {
        // The lock is checked before any lookup, so no button can be pressed while it is active,
        // whatever lies beneath it.
        if (Scene.Find("ScreenLock").activeInHierarchy) return false;
        // LastOrDefault picks the last match in Player.Objects order; activeInHierarchy skips
        // buttons whose parent is inactive.
        var button = Player.Objects.LastOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<Button>() != null);
        if (button == null) return false;
        // The listeners run at once and no frame passes, so effects that take time show only after
        // Wait.
        button.GetComponent<Button>().onClick.Invoke();
        return true;
    }

    /// <summary>Runs the game frame by frame for that long, or until Debug.Break; returns the time run.</summary>
    public static float Wait(float seconds)
    {
        // Rounded to whole frames: if FrameTime were 1/60, 0.1 s gives 6 frames, and anything
        // under half a frame runs none.
        int frames = (int)Math.Round(seconds / Player.FrameTime);
        for (int i = 0; i < frames; i++)
        {
            // Checked before each frame, so the frame that set paused still completes; paused
            // stays set for the caller to clear.
            if (Player.paused) return i * Player.FrameTime;
            Player.Frame();
        }
        return frames * Player.FrameTime;
    }

    /// <summary>
    /// Depth-first walk with two spaces per level; an inactive child is skipped with all its
    /// descendants, since the recursion follows the continue.
    /// </summary>
    static void Describe(StringBuilder text, Transform t, int depth)
    {
        foreach (Transform child in t)
        {
            var g = child.gameObject;
            if (!g.activeSelf) continue;
            var label = g.GetComponent<Text>();
            var image = g.GetComponent<Image>();
            if (g.GetComponent<Button>() != null)
                text.Append(' ', depth * 2).Append("[" + g.name + "]").AppendLine(image.sprite != null && g.name == "Buy" ? " (" + image.sprite.name + ")" : "");
            else if (label != null && label.text.Length > 0)
                text.Append(' ', depth * 2).AppendLine((g.name == "Text" ? t.name : g.name) + ": " + label.text.Replace("\r", "").Replace("\n", " / "));
            else if (!g.transform.Cast<Transform>().Any())
                text.Append(' ', depth * 2).AppendLine(g.name);
            Describe(text, child, depth + 1);
        }
    }

    /// <summary>The active panels with their texts and buttons, the playfield, and the sounds since the last call.</summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        // Only direct children of Canvas count as panels.
        foreach (Transform panel in Scene.Find("Canvas").transform)
        {
            if (!panel.gameObject.activeSelf) continue;
            text.AppendLine("== " + panel.name);
            Describe(text, panel, 1);
        }
        var machine = Scene.Find("Machine");
        // The private field is read by reflection; it is null until a level starts, hence the
        // fallback text below.
        var level = typeof(MachineController).GetField("currentLevel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(machine.GetComponent<MachineController>()) as MachineLevel;
        var health = Scene.Find("HealthBar");
        text.AppendLine(string.Format("Playfield: {0}, machine {1}, health {2}, fires {3}, net {4}",
            level == null ? "Level 1 (not started)" : level.name, machine.GetComponent<Animator>().stateName,
            health.activeSelf ? health.GetComponent<HealthBarController>().percentage + "%" : "hidden",
            Player.Objects.Count(g => g.name.StartsWith("Fire ") && g.activeInHierarchy),
            Scene.Find("NetFire").activeSelf ? "burning" : "cold"));
        text.AppendLine("Character: " + Scene.Find("Character").GetComponent<Animator>().stateName
            + (Scene.Find("WinCollider").activeSelf ? ", win collider on" : ""));
        foreach (var ball in Player.Objects.Where(g => g.CompareTag("Ball") && g.activeInHierarchy))
            text.AppendLine("Ball at " + (Vector2)ball.transform.position + (ball.GetComponent<Rigidbody2D>().isKinematic ? " evaporating" : " flying"));
        text.AppendLine(string.Format("Time scale {0}, activity indicator {1}", Time.timeScale, Handheld.indicatorOn ? "on" : "off"));
        text.AppendLine("Sounds: " + (AudioSource.played.Count == 0 ? "none" : string.Join(", ", AudioSource.played)));
        // A second call straight after prints "Sounds: none".
        AudioSource.played.Clear();
        return text.ToString();
    }
}
