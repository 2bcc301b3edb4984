// The start: this program does Unity's part on the stand-in engine. It loads the first scene,
// MainMenu, runs frames at 60 a second and takes the player's input from standard input, one
// command a line:
//   click <button>             presses a main menu button, e.g. "click New Game Button"
//   <Button+Button> [frames]   holds those buttons for that many frames (1 if not given)
//   wait <frames>              holds nothing
// It prints what a player would see change. End of input ends it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    private static string s_scene;
    private static string s_dialogue;
    private static bool s_titleShown;
    private static int s_deaths;

    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        Host.Reset();
        Scenes.Register();
        s_scene = s_dialogue = null;
        s_titleShown = false;
        s_deaths = 0;
        Application.LoadLevel("MainMenu");
        Step(output);

        string line;
        while (!Host.HasQuit && (line = input.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words[0] == "")
                continue;
            if (words[0] == "click")
            {
                Click(words[1], output);
                Step(output);
                continue;
            }
            int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
            string[] buttons = words[0] == "wait" ? new string[0] : words[0].Split('+');
            foreach (string button in buttons)
                Host.Hold(button);
            for (int i = 0; i < frames; i++)
                Step(output);
            foreach (string button in buttons)
                Host.Release(button);
            ShowPlayer(output);
        }
    }

    /// <summary>Presses a menu button as the event system would, if it is shown.</summary>
    private static void Click(string button, TextWriter output)
    {
        Menu menu = UnityEngine.Object.FindObjectsOfType<Menu>().FirstOrDefault();
        if (menu == null || GameObject.Find(button) == null || !Scenes.Buttons.ContainsKey(button))
            output.WriteLine("no button \"" + button + "\" here");
        else
            Scenes.Buttons[button](menu);
    }

    private static void Step(TextWriter output)
    {
        Host.Step();
        string prefix = "[frame " + Time.frameCount + "] ";

        if (Application.loadedLevelName != s_scene)
        {
            s_scene = Application.loadedLevelName;
            output.WriteLine(prefix + "scene " + s_scene);
            if (s_scene == "MainMenu")
            {
                var shown = Scenes.Buttons.Keys.Where(b => GameObject.Find(b) != null);
                output.WriteLine(prefix + "buttons: " + string.Join(", ", shown));
            }
        }

        GameObject title = GameObject.Find("LevelChangeTitle");
        bool titleShown = title != null && title.GetComponent<CanvasGroup>().alpha >= 1f;
        if (titleShown && !s_titleShown)
            output.WriteLine(prefix + "title \"" + title.GetComponent<Text>().text + "\"");
        s_titleShown = titleShown;

        GameObject frame = GameObject.Find("DialogFrame(Clone)");
        string dialogue = frame == null ? null : frame.GetComponentInChildren<Text>().text;
        if (dialogue != s_dialogue)
            output.WriteLine(prefix + (dialogue == null ? "dialogue closed" : "dialogue: " + dialogue));
        s_dialogue = dialogue;

        if (GameObject.Find("GameStats") != null && GameStats.Instance.GetDeaths()[0] != s_deaths)
        {
            s_deaths = GameStats.Instance.GetDeaths()[0];
            output.WriteLine(prefix + "deaths: " + s_deaths);
        }
    }

    private static void ShowPlayer(TextWriter output)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player == null)
            return;
        Animator animator = player.GetComponent<Animator>();
        string state = animator.GetBool("Unconcious") ? "unconscious" : animator.GetBool("Grounded") ? "on the ground" : "in the air";
        output.WriteLine("player at " + player.transform.position + ", " + state);
    }
}
