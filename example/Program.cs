// The example plays the engine's part: it builds the scene, then reads commands from standard
// input, one a line, runs the frames and passes on the user's input, printing the log as it comes.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

Scene.Build();
for (string line; (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string command = words.FirstOrDefault();
    try
    {
        if (command == "joystick" && words.Length == 3)
            GameObject.Find("Joystick").GetComponent<Joystick>().position = new Vector2(Number(words[1]), Number(words[2]));
        else if (command == "frames" && words.Length == 2)
            for (int i = int.Parse(words[1]); i > 0; i--)
                Engine.RunFrame(0.1f);
        else if (command == "send" && words.Length == 3 && GameObject.Find(words[1]) is GameObject receiver)
            receiver.SendMessage(words[2]);
        else if (command == "send" && words.Length == 4 && GameObject.Find(words[1]) is GameObject target && GameObject.Find(words[3]) is GameObject other)
            target.SendMessage(words[2], other.GetComponent<Collider>());
        else if (command == "send" && words.Length > 3 && GameObject.Find(words[1]) is GameObject caller)
            Call(caller, words[2], words.Skip(3).ToArray());
        else if (command == "open" && words.Length == 2)
            Scene.Open(words[1]);
        else if (command == "show" && words.Length == 1)
            foreach (FieldInfo field in typeof(Variables).GetFields().Concat(typeof(UserPrefs).GetFields()))
                Console.WriteLine($"{field.DeclaringType.Name}.{field.Name} = {Text(field.GetValue(null))}");
        else if (command == "show" && GameObject.Find(string.Join(" ", words.Skip(1))) is GameObject shown)
            Show(shown);
        else
            Console.WriteLine("commands: joystick X Y | frames N | send OBJECT METHOD [OTHER] | open POPUP | show [OBJECT]");
    }
    catch (Exception e)
    {
        Console.WriteLine((e.InnerException ?? e).Message);
    }
}

static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

// A value that names no object is given to a public method as its parameters, as a script's own
// call or an animation event's value would be.
static void Call(GameObject target, string method, string[] values)
{
    foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        if (script.GetType().GetMethod(method) is MethodInfo m)
            m.Invoke(script, m.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, values[i]) : Convert.ChangeType(values[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
}

static void Show(GameObject shown)
{
    Transform t = shown.transform;
    Console.WriteLine($"{shown.name} active {shown.activeSelf} position {t.position} euler {t.rotation.eulerAngles} parent {Text(t.parent)}");
    foreach (Component c in shown.GetComponents<Component>())
    {
        string state = c is Behaviour b ? " enabled " + b.enabled : "";
        Console.WriteLine($"  {c.GetType().Name}{state} " + string.Join(", ", c.GetType().GetFields().Select(f => f.Name + " = " + Text(f.GetValue(c)))));
    }
}

static string Text(object value) =>
    value is UnityEngine.Object o ? (o ? o.name : "null")
    : value is IEnumerable list && !(value is string) ? "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]"
    : value?.ToString() ?? "null";
