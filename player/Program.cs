// Stand-in for the Unity player: builds the scene's objects, adds Main, runs frames, prints the screen and clicks typed buttons.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

Scene.Load();
// Lines typed on the console; a background thread fills it so the frame loop never blocks on
// ReadLine, and a null marks the end of input.
ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
new Thread(() =>
{
    string typed;
    while ((typed = Console.ReadLine()) != null)
        lines.Enqueue(typed);
    lines.Enqueue(null);
}) { IsBackground = true }.Start();
string shown = null;
bool ended = false;
while (!ended && !Application.quit)
{
    if (lines.TryDequeue(out string line))
    {
        // Only one typed line is taken per frame, and at the end of input the loop stops after
        // this frame.
        ended = line == null;
        Scene.Click(line);
    }
    MonoBehaviour.RunFrame();
    string screen = Scene.Screen();
    // The screen is printed only when its text has changed, so an idle game writes nothing.
    if (screen != shown)
        Console.WriteLine(screen + "\n");
    shown = screen;
    Thread.Sleep(16);
}

public static class Scene
{
    public static void Load()
    {
        // Clearing the static roots and coroutines lets Load run again on an empty scene, as each
        // test does.
        GameObject.roots.Clear();
        MonoBehaviour.coroutines.Clear();
        GameObject canvas = new GameObject("Canvas");
        foreach (string name in new[] { "Player1", "Player2", "Player3", "Player4", "Table" })
            new GameObject("Text", new GameObject(name, canvas)).AddComponent<Text>();
        GameObject bar = new GameObject("ButtonBar", canvas);
        foreach (string name in new[] { "Auto", "Next", "Exit", "X1", "X10", "X100" })
        {
            GameObject button = new GameObject(name, bar);
            button.AddComponent<Button>();
            new GameObject("Text", button).AddComponent<Text>().text = name;
        }
        // Main is added last because AddComponent runs its Awake at once, so Awake already sees
        // every object built above.
        new GameObject("Main").AddComponent<Main>();
    }
    /// <summary>
    /// The walk is depth-first with each parent before its children, and an inactive object hides
    /// its whole subtree.
    /// </summary>
    private static IEnumerable<GameObject> Shown(List<GameObject> level)
    {
        foreach (GameObject o in level.Where(o => o.activeSelf))
        {
            yield return o;
            foreach (GameObject child in Shown(o.children))
                yield return child;
        }
    }
    public static string Screen()
    {
        return string.Join("\n", Shown(GameObject.roots).Select(o => o.GetComponent<Text>()).Where(t => t != null).Select(t => t.text));
    }
    public static void Click(string label)
    {
        // This picks the first shown button whose own Text, or the first Text among its children,
        // equals the label, so a hidden button can't be clicked.
        Button button = Shown(GameObject.roots).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.gameObject.GetComponentInChildren<Text>().text == label);
        if (button != null)
            button.onClick.Invoke();
    }
}
