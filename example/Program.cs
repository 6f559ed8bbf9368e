// The start: builds the five scenes, loads the splash, then plays one typed command a line and
// runs one frame after each, until the input ends or the game quits. See README.md.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Scenes must be registered before the first load, since a load runs the builder stored under that
// index.
Scenes.Register();
SceneManager.LoadScene(0);
// LoadScene only marks index 0 as pending; the splash is built and its scripts started at the end
// of this first frame.
Engine.Frame();
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    // Runs of spaces count as one separator, so a line of only spaces gives no words and is
    // skipped.
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) continue;
    Console.WriteLine("> " + line);
    try
    {
        if (w[0] == "load") SceneManager.LoadScene(int.Parse(w[1]));
        else if (w[0] == "wait") Engine.Run(float.Parse(w[1]));
        else if (w[0] == "key") Engine.key = Enum.Parse<KeyCode>(w[1]);
        else if (w[0] == "enter" || w[0] == "exit") Scenes.Trigger(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", w[1], w[2]);
        else if (w[0] == "look") { }
        else if (w[1] == "SetActive") Scenes.Find(w[0]).SetActive(bool.Parse(w[2]));
        else Scenes.Find(w[0]).SendMessage(w[1], w.Length < 3 ? null : int.TryParse(w[2], out var n) ? n : bool.TryParse(w[2], out var b) ? b : w[2]);
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidOperationException)
    {
        Console.WriteLine("Not understood: " + line);
    }
    Engine.Frame();
    // Look runs after the frame, so a scene load asked for by the command already shows.
    if (w[0] == "look") Look();
}

static void Look()
{
    Console.WriteLine("Scene " + SceneManager.GetActiveScene().buildIndex + ", time scale " + Time.timeScale);
    foreach (var g in Engine.objects.Where(o => o.activeInHierarchy))
    {
        var s = "  " + g.name + (g.tag == "Untagged" ? "" : " #" + g.tag);
        // Objects at the origin print no position.
        if (!g.transform.position.Equals(default(Vector3))) s += " at " + g.transform.position;
        var text = g.GetComponent<Text>();
        if (text != null) s += " \"" + text.text + "\"" + (text.color.Equals(Color.white) ? "" : " " + text.color);
        if (g.GetComponent<Button>() is Button button && !button.interactable) s += " (locked)";
        if (g.GetComponent<Slider>() is Slider slider) s += " filled " + slider.value;
        if (g.GetComponent<Image>() is Image image) s += image.enabled ? (image.sprite == null ? "" : " " + image.sprite.name) : " (off)";
        if (g.GetComponent<Renderer>() is Renderer renderer && renderer.material != null) s += " " + renderer.material.name;
        Console.WriteLine(s);
    }
}
