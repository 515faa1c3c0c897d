// Stands in for Unity's player: the `show` command, the screen as text (scene, open popups, active Texts,
// the state of each active Toggle, the last trigger each active Animator was given).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace PlayerStandIn
{
    /// <summary>
    /// Prints the scene name, then walks active roots depth-first by slash-joined path, listing
    /// popups (csPopup or a subclass, or another csPopup-prefixed type but two; none below a found
    /// one), then items in an active csPopupController's mObjectContainer, then Text values with
    /// newlines escaped and Toggle states, then each Animator's last trigger, else last state.
    /// </summary>
    public static class ScreenText
    {
        public static void Print(TextWriter output)
        {
            output.WriteLine("scene: " + Engine.ActiveSceneName);

            List<string> popups = new List<string>();
            List<string> texts = new List<string>();
            List<string> anims = new List<string>();
            foreach (GameObject root in Engine.RootObjects)
            {
                if (root != null && root.activeInHierarchy)
                    Walk(root.transform, root.name, false, popups, texts, anims);
            }

            foreach (string popup in popups)
                output.WriteLine("popup: " + popup);
            PrintShownPopups(output);
            foreach (string text in texts)
                output.WriteLine(text);
            foreach (string anim in anims)
                output.WriteLine("anim: " + anim);
        }

        static void Walk(Transform transform, string path, bool insidePopup, List<string> popups, List<string> texts, List<string> anims)
        {
            GameObject gameObject = transform.gameObject;
            if (!gameObject.activeInHierarchy)
                return;

            foreach (Component component in gameObject.GetComponentsInChildren<Component>(true))
            {
                if (component == null || component.gameObject != gameObject)
                    continue;
                if (!insidePopup && IsPopup(component.GetType()))
                {
                    popups.Add(component.GetType().Name + " at " + path);
                    insidePopup = true;
                }
                Text text = component as Text;
                if (text != null)
                    texts.Add("text: " + path + " = \"" + text.text.Replace("\n", "\\n") + "\"");
                Toggle toggle = component as Toggle;
                if (toggle != null)
                    texts.Add("toggle: " + path + " = " + (toggle.isOn ? "on" : "off"));
                Animator animator = component as Animator;
                if (animator != null && (animator.lastTrigger ?? animator.lastState) != null)
                    anims.Add(path + " = " + (animator.lastTrigger ?? animator.lastState));
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                Walk(child, path + "/" + child.gameObject.name, insidePopup, popups, texts, anims);
            }
        }

        static bool IsPopup(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.Name == "csPopup")
                    return true;
            return type.Name.StartsWith("csPopup", StringComparison.OrdinalIgnoreCase)
                && type.Name != "csPopupController" && type.Name != "csPopupTestModule";
        }

        // once csPopupController exists: the popups it reports as shown
        static void PrintShownPopups(TextWriter output)
        {
            Type controllerType = Scenes.FindType("csPopupController");
            if (controllerType == null)
                return;
            Component controller = Engine.FindActive(controllerType);
            FieldInfo field = controllerType.GetField("mObjectContainer");
            if (controller == null || field == null)
                return;

            IEnumerable shown = field.GetValue(controller) as IEnumerable;
            if (shown == null)
                return;
            foreach (object item in shown)
            {
                UnityEngine.Object obj = item as UnityEngine.Object;
                output.WriteLine("shown popup: " + (obj != null ? obj.name : Convert.ToString(item)));
            }
        }
    }
}
