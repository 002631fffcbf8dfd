// The Unity player's part: the scene's GameManager object, frames, and clicks typed as
// `<Component> <Method> [args]`, or `wait <seconds>`.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Builds the GameManager object, steps frames until Window_Start exists, then reads console lines:
// a wait line runs time, any other line invokes a component method by reflection, and the screen
// is printed after each.
GameObject gameManager = new GameObject("GameManager");
// LogToScreen comes first because AddComponent sends Awake at once, so it is already listening to
// the log when GameManager is added.
gameManager.AddComponent<LogToScreen>();
gameManager.AddComponent<GameManager>();
while (UnityPlayer.Find("Window_Start") == null)
    UnityPlayer.Frame();
UnityPlayer.Run(1);
Console.Write(UnityPlayer.Screen());

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    if (words[0] == "wait" && words.Length == 2)
    {
        UnityPlayer.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        Console.Write(UnityPlayer.Screen());
        continue;
    }
    MonoBehaviour component = UnityPlayer.Find(words[0]);
    // Picks the first public method named by the second word with one parameter per remaining
    // word; a one-word line has no name and matches nothing.
    MethodInfo method = component?.GetType().GetMethods().FirstOrDefault(m => m.Name == words.ElementAtOrDefault(1) && m.GetParameters().Length == words.Length - 2);
    if (method == null)
    {
        Console.WriteLine("No active " + words[0] + " with a method " + words.ElementAtOrDefault(1) + " of " + (words.Length - 2) + " arguments");
        continue;
    }
    object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(words[i + 2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
    method.Invoke(component, values);
    UnityPlayer.Run(1);
    Console.Write(UnityPlayer.Screen());
}
