// Stands in for Unity's player: starts the server stand-in, loads the first scene, runs frames and
// carries out typed commands (click, input, key, wait, show, quit) by calling the scripts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;

namespace PlayerStandIn
{
    public static class PlayerHost
    {
        public static void Run(PlayerOptions options, IEnumerable<string> commands, TextWriter output)
        {
            Engine.Reset();
            ResetGameStatics();
            Application.quitRequested = false;

            string repo = FindRepoRoot();
            Directory.CreateDirectory(options.SaveFolder);
            // Unity's Application.persistentDataPath and temporaryCachePath are read-only and
            // chosen by the platform. This stub assigns both, so each Run keeps its saves and
            // cache under options.SaveFolder.
            Application.persistentDataPath = options.SaveFolder;
            Application.temporaryCachePath = Path.Combine(options.SaveFolder, "cache");
            Engine.ResourcesFolder = Path.Combine(repo, "data", "Resources");
            Scenes.Register(output);

            GameServer server = null;
            try
            {
                string url = options.ServerUrl;
                if (url == null)
                {
                    server = GameServer.Start(Path.Combine(repo, "data"), 0, Path.Combine(options.SaveFolder, "GameServer.json"));
                    url = server.Url;
                }
                Environment.SetEnvironmentVariable("GAME_SERVER", url);

                // The Unity player always opens the first scene in the build list. Here
                // options.Scene, when it is given, starts a different scene instead.
                if (!Guard(output, delegate { Engine.LoadFirstScene(options.Scene ?? Scenes.FirstScene); }))
                    return;

                foreach (string raw in commands)
                {
                    if (Application.quitRequested)
                        break;
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;
                    output.WriteLine("> " + line);
                    if (line == "quit")
                        break;
                    Guard(output, delegate { Execute(line, output); });
                    if (Application.quitRequested)
                        break;
                }
                if (Application.quitRequested)
                    output.WriteLine("application quit");
            }
            finally
            {
                if (server != null)
                    server.Dispose();
            }
        }

        // Each Run is a new start of the program: the game's static fields begin again from their initial values
        // (the Unity objects they held went with Engine.Reset).
        static void ResetGameStatics()
        {
            System.Type anyGameType = Scenes.FindType("csGameControllerBase");
            if (anyGameType == null)
                return;
            foreach (System.Type type in anyGameType.Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                    continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
                if (type.TypeInitializer != null)
                {
                    // the runtime runs a static constructor once only; called from IL it runs again
                    DynamicMethod rerun = new DynamicMethod("ReRunStaticConstructor", null, System.Type.EmptyTypes, type.Module, true);
                    ILGenerator il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    rerun.Invoke(null, null);
                }
            }
        }

        static bool Guard(TextWriter output, Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                output.WriteLine(e.StackTrace);
                return false;
            }
        }

        static void Execute(string line, TextWriter output)
        {
            string command = line;
            string rest = "";
            int space = line.IndexOfAny(new[] { ' ', '\t' });
            if (space >= 0)
            {
                command = line.Substring(0, space);
                rest = line.Substring(space + 1).Trim();
            }

            switch (command)
            {
                case "click":
                    Click(rest, output);
                    // a tap ends with the finger lifted; a press (OnPointerDown) is held, as at the start of a drag
                    // (the release lasts one frame: the next command comes after it)
                    bool isTap = !rest.Contains(".OnPointerDown");
                    if (isTap)
                        Input.SimulateMouseButtonUp(0);
                    Engine.Step();
                    if (isTap)
                        Engine.Step();
                    break;
                case "input":
                    TypeText(rest, output);
                    Engine.Step();
                    break;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(rest, out key))
                    {
                        output.WriteLine("error: unknown key " + rest);
                        break;
                    }
                    Input.SimulateKeyDown(key);
                    Engine.Step();
                    break;
                case "wait":
                    float seconds;
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        output.WriteLine("error: wait needs seconds");
                        break;
                    }
                    if (seconds > 0)
                        Engine.Run(seconds);
                    else
                        Engine.Step();
                    break;
                case "scene":
                    UnityEngine.SceneManagement.SceneManager.LoadScene(rest);
                    Engine.Step();
                    break;
                case "show":
                    ScreenText.Print(output);
                    Engine.Step();
                    break;
                default:
                    output.WriteLine("error: unknown command " + command);
                    break;
            }
        }

        // click Type.Method [args]: as the button's onClick would call it
        static void Click(string rest, TextWriter output)
        {
            string[] words = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            Component target;
            string methodName;
            if (words.Length == 0 || !FindTarget(words[0], output, out target, out methodName))
                return;

            string[] args = new string[words.Length - 1];
            Array.Copy(words, 1, args, 0, args.Length);

            // In Unity, a Button reaches its onClick only through the event system, and only while
            // the button is active and interactable. Here the public method is found by its name
            // and called directly. Nothing checks interactable, raycast blocking or the listeners
            // wired in the editor. The call may also take several text arguments, where a
            // persistent onClick call takes at most one.
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                object[] values;
                if (method.Name == methodName && TryConvertArgs(method.GetParameters(), args, out values))
                {
                    method.Invoke(target, values);
                    return;
                }
            }
            output.WriteLine("error: no public method " + words[0] + " that takes " + (args.Length == 0 ? "no arguments" : "(" + string.Join(" ", args) + ")"));
        }

        // input Type.field text: types the text into that InputField (a string field: the value set in the editor)
        static void TypeText(string rest, TextWriter output)
        {
            int space = rest.IndexOfAny(new[] { ' ', '\t' });
            string name = space >= 0 ? rest.Substring(0, space) : rest;
            string text = space >= 0 ? rest.Substring(space + 1) : "";

            Component target;
            string fieldName;
            if (!FindTarget(name, output, out target, out fieldName))
                return;

            FieldInfo field = null;
            for (System.Type type = target.GetType(); type != null && field == null; type = type.BaseType)
                field = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);

            InputField inputField = field != null ? field.GetValue(target) as InputField : null;
            if (field != null && field.FieldType == typeof(string))
                field.SetValue(target, text);
            else if (field == null || !typeof(InputField).IsAssignableFrom(field.FieldType))
                output.WriteLine("error: " + name + " is not an InputField field");
            else if (inputField == null)
                output.WriteLine("error: " + name + " holds no InputField");
            else
                inputField.text = text;
        }

        static bool FindTarget(string name, TextWriter output, out Component target, out string member)
        {
            target = null;
            member = null;
            int dot = name.LastIndexOf('.');
            if (dot <= 0 || dot == name.Length - 1)
            {
                output.WriteLine("error: expected Type.Member, got " + name);
                return false;
            }

            string typeName = name.Substring(0, dot);
            member = name.Substring(dot + 1);
            // Type[N]: the N-th active one (0-based), as a tap on one cell of a list
            int index = 0;
            int bracket = typeName.IndexOf('[');
            if (bracket > 0 && typeName.EndsWith("]") && int.TryParse(typeName.Substring(bracket + 1, typeName.Length - bracket - 2), out index))
                typeName = typeName.Substring(0, bracket);
            // Type@name: the active one on the object of that name (a tap on one button among many)
            string objectName = null;
            int at = typeName.IndexOf('@');
            if (at > 0)
            {
                objectName = typeName.Substring(at + 1);
                typeName = typeName.Substring(0, at);
            }
            System.Type type = Scenes.FindType(typeName);
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                output.WriteLine("error: unknown type " + typeName);
                return false;
            }

            target = objectName != null ? FindActive(type, 0, objectName) : index == 0 ? Engine.FindActive(type) : FindActive(type, index);
            // none active: a shown button may call a script on an object the scripts hid (a confirm box calling back its panel)
            if (target == null)
                target = FindActive(type, index, objectName, true);
            if (target == null)
            {
                output.WriteLine("error: no active " + typeName);
                return false;
            }
            return true;
        }

        static Component FindActive(System.Type type, int index, string objectName = null, bool hidden = false)
        {
            // In Unity, pointer events reach only components on active objects, and a disabled
            // Button takes no clicks; the enabled test here matches that. When FindTarget passes
            // hidden as true, this search also returns components on inactive objects, which no
            // tap could reach in Unity.
            foreach (GameObject root in Engine.RootObjects)
                foreach (Component c in root.GetComponentsInChildren<Component>(hidden))
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled) && (objectName == null || c.gameObject.name == objectName) && index-- == 0)
                        return c;
            return null;
        }

        static bool TryConvertArgs(ParameterInfo[] parameters, string[] args, out object[] values)
        {
            values = null;
            if (parameters.Length == 0 && args.Length > 0)
                return false;
            if (args.Length < parameters.Length || (args.Length > parameters.Length && parameters[parameters.Length - 1].ParameterType != typeof(string)))
                return false;

            values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                string text = i == parameters.Length - 1 ? string.Join(" ", args, i, args.Length - i) : args[i];
                if (!TryConvert(text, parameters[i].ParameterType, out values[i]))
                    return false;
            }
            return true;
        }

        static bool TryConvert(string text, System.Type type, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                value = text;
                return true;
            }
            if (text == "null")
                return !type.IsValueType;
            if (type.IsEnum)
            {
                int dot = text.LastIndexOf('.');
                return Enum.TryParse(type, dot >= 0 ? text.Substring(dot + 1) : text, out value);
            }
            if (type == typeof(bool))
            {
                bool flag;
                bool ok = bool.TryParse(text, out flag);
                value = flag;
                return ok;
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                try
                {
                    value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        static string FindRepoRoot()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "Game.sln")))
                        return dir.FullName;
                }
            }
            throw new DirectoryNotFoundException("no folder holding Game.sln above " + AppContext.BaseDirectory + " or " + Directory.GetCurrentDirectory());
        }
    }
}
