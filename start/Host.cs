/*
 * Lets tests drive the game by typed commands instead of a real engine loop. Construction resets
 * the Engine with a prefs path, registers the scenes and opens "Title". After that, Execute is the
 * single entry point. It dispatches each command to a helper that finds a scene object by name and
 * acts on it, usually followed by one Engine.Step. Hidden, PathOf and Show turn the live scene
 * into text lines that tests can compare.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using GameHost.Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// Does the engine's part: registers the scenes and prefabs, loads "Title", and turns typed
    /// commands into touches, keys and frames. Tests drive the game through it as a player would.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Order matters here: the Engine is reset with the prefs file before any scene exists, and
        /// one Step runs Title's first frame so the first command meets a running scene.
        /// </summary>
        public Host(string prefsPath)
        {
            Engine.Reset(prefsPath);
            SceneList.Register();
            Engine.LoadSceneNow("Title");
            Engine.Step();
        }

        public bool Quit { get { return Engine.QuitRequested; } }

        /// <summary>Runs one command and returns what it prints (empty when there is nothing to say).</summary>
        public string Execute(string line)
        {
            // The split keeps at most two pieces, so "click Stage Button 3" gives the command
            // "click" and the whole name "Stage Button 3". A blank line gives no words and prints
            // nothing.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click": return Click(rest);
                case "down": return Trigger(rest, EventTriggerType.PointerDown, true);
                case "up": return Trigger(rest, EventTriggerType.PointerUp, false);
                case "type": return Type(rest);
                case "key":
                    // Key names are matched ignoring case, so "key escape" works as well as "key
                    // Escape".
                    if (!Enum.TryParse(rest, true, out KeyCode key)) return "no key " + rest;
                    Engine.PressKey(key);
                    return Frame();
                case "press":
                    string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    // The invariant culture makes "press 10.5 20" read the same on any system
                    // locale.
                    if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                        || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                        return "usage: press X Y";
                    // A press while the mouse is held drags it there.
                    if (Input.GetMouseButton(0)) Engine.MoveMouse(new Vector3(x, y, 0));
                    else Engine.PressMouse(new Vector3(x, y, 0), false);
                    return Frame();
                case "release": Engine.ReleaseMouse(); return Frame();
                case "wait":
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "usage: wait SECONDS";
                    // Unlike the other input commands, wait runs the engine for the given time and
                    // prints nothing.
                    Engine.Run(seconds);
                    return "";
                case "show": return Show();
                case "prefs": return string.Join("\n", PlayerPrefs.All().Select(p => p.Key + " = " + p.Value));
                case "quit": Application.Quit(); return "";
                default: return "unknown command: " + words[0];
            }
        }

        private static string Frame()
        {
            Engine.Step();
            return "";
        }

        private static string Click(string name)
        {
            GameObject go = GameObject.Find(name);
            Button button = go == null ? null : go.GetComponent<Button>();
            // The two messages tell apart a missing or disabled button from one that exists but
            // cannot be clicked now.
            if (button == null || !button.enabled) return "no active button " + name;
            // A button counts as not clickable when it is not interactable or when it sits under a
            // hidden panel, as Hidden decides.
            if (!button.IsInteractable() || Hidden(go)) return name + " is not interactable";
            // The pointer is reported over UI only for the click and its one frame, then cleared
            // again.
            Engine.PointerOverUI = true;
            button.onClick.Invoke();
            Engine.Step();
            Engine.PointerOverUI = false;
            return "";
        }

        private static string Trigger(string name, EventTriggerType type, bool overUI)
        {
            GameObject go = GameObject.Find(name);
            EventTrigger trigger = go == null ? null : go.GetComponent<EventTrigger>();
            if (trigger == null) return "no active hold button " + name;
            // "down" leaves PointerOverUI true and "up" sets it false, so between the two the
            // pointer stays over UI, like a held button.
            Engine.PointerOverUI = overUI;
            trigger.Trigger(type);
            return Frame();
        }

        private static string Type(string rest)
        {
            // The first word is the object's name and the remainder is the new text. "type Name"
            // with nothing after it empties the text.
            string[] parts = rest.Split(' ', 2);
            GameObject go = GameObject.Find(parts[0]);
            Text text = go == null ? null : go.GetComponent<Text>();
            if (text == null) return "no active text " + parts[0];
            text.text = parts.Length > 1 ? parts[1] : "";
            return Frame();
        }

        /// <summary>
        /// Hidden when it or a parent has a CanvasGroup at alpha 0, or was last played off (an "Off"
        /// clip, or the Animator's PanelOff set / PanelOn cleared), as that clip would leave it.
        /// </summary>
        private static bool Hidden(GameObject go)
        {
            // The walk goes from the object up to the root; the first hidden level found makes the
            // object hidden.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.gameObject.GetComponent<CanvasGroup>();
                if (g != null && g.alpha <= 0f) return true;
                Animation clip = t.gameObject.GetComponent<Animation>();
                if (clip != null && clip.LastPlayed.Contains("Off")) return true;
                Animator animator = t.gameObject.GetComponent<Animator>();
                // && binds tighter than ||, so this is true when PanelOff is set, or when PanelOn
                // exists and is false.
                if (animator != null && (animator.GetBool("PanelOff") || animator.Parameters.TryGetValue("PanelOn", out object on) && on is false)) return true;
            }
            return false;
        }

        /// <summary>The name, or the path "A/B/C" where the name repeats.</summary>
        private static string PathOf(GameObject go, List<GameObject> shown)
        {
            // A unique name is printed bare. If two shown objects are both called "Text", each is
            // printed with its full path, such as "Menu/Panel/Text".
            if (shown.Count(o => o.name == go.name) < 2) return go.name;
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            return path;
        }

        private static string Show()
        {
            List<GameObject> active = Engine.SceneObjects().Where(g => g.activeInHierarchy).ToList();
            // Hidden objects still report their panel state, but their text, badges and buttons
            // are left out.
            List<GameObject> shown = active.Where(g => !Hidden(g)).ToList();
            NoticeSignManager notices = active.Select(g => g.GetComponent<NoticeSignManager>()).FirstOrDefault(n => n != null);
            // A badge counts as lit when its Image color equals the NoticeSignManager's
            // _ActiveColor. Without a manager in the scene, no badges are listed.
            Color? lit = notices == null ? (Color?)null : Build.Get<Color>(notices, "_ActiveColor");
            StringBuilder sb = new StringBuilder("scene: " + Engine.SceneName);
            foreach (GameObject go in active)
            {
                bool hidden = !shown.Contains(go);
                // Paths of hidden objects are disambiguated against every active object, and paths
                // of shown objects only against the shown ones.
                string path = PathOf(go, hidden ? active : shown);
                Text text = go.GetComponent<Text>();
                if (!hidden && text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append("\ntext ").Append(path).Append(": ").Append(text.text.Replace("\n", " / "));
                Image badge = go.GetComponent<Image>();
                if (!hidden && badge != null && lit.HasValue && go.name.EndsWith(" Notice Sign") && badge.color == lit.Value)
                    sb.Append("\nbadge ").Append(path);
                Animator animator = go.GetComponent<Animator>();
                // The line lists the current state first, then each parameter, e.g. "panel Shop:
                // Idle, PanelOn=True".
                if (animator != null && (animator.CurrentState != "" || animator.Parameters.Count > 0))
                    sb.Append("\npanel ").Append(path).Append(": ").Append(string.Join(", ",
                        new[] { animator.CurrentState }.Where(s => s != "").Concat(animator.Parameters.Select(p => p.Key + "=" + p.Value))));
                Animation animation = go.GetComponent<Animation>();
                if (animation != null && animation.LastPlayed != "") sb.Append("\npanel ").Append(path).Append(": ").Append(animation.LastPlayed);
                Button button = go.GetComponent<Button>();
                if (!hidden && button != null && button.IsInteractable()) sb.Append("\nbutton ").Append(path);
            }
            return sb.ToString();
        }
    }
}
