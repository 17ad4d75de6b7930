using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

// The engine's part: builds the scene, runs the frames and passes on typed mouse input.
public static class Program
{
    /// <summary>
    /// Set by LoadScene; both Command and the tests read the shooter through this field.
    /// </summary>
    public static Shooter shooter;

    // Builds the scene (1 unit is 100 pixels from the screen's centre) and runs its first frame.
    public static void LoadScene()
    {
        // Forgets the behaviours of an earlier scene, so a second LoadScene, as the tests do,
        // stops running Start and Update on the old objects.
        PlayerLoop.Clear();
        Screen.width = 1080;
        Screen.height = 1920;
        var canvas = new GameObject().AddComponent<CanvasControl>();
        canvas.mainMenu = new GameObject();
        canvas.scoreTxt = new GameObject().AddComponent<TextMeshPro>();
        // Colours for numbers 1 to 5, since GetColor reads index number − 1.
        canvas.bubbleColors = new List<Color> { new(1, 0, 0), new(1, 1, 0), new(0, 1, 0), new(0, 1, 1), new(0, 0, 1) };
        var manager = new GameObject();
        var spawner = manager.AddComponent<BubbleSpawner>();
        // The same transform goes to both scripts, so every bubble the spawner clones is one the
        // printout below walks through.
        spawner.bubblesParent = manager.AddComponent<GameSaver>().bubblesParent = new GameObject().transform;
        spawner.bubblePrefab = BubbleObject(0, 0).AddComponent<Bubble>();
        spawner.bubblePrefab.speed = 10;
        shooter = new GameObject().AddComponent<Shooter>();
        shooter.arrow = new GameObject().transform;
        // At y = −7.2 the bubble sits 720 px below the centre of the 1920 px screen, which is 240
        // px from the bottom and matches the aim origin (540, 240) in the tests.
        shooter.shootBubbleSprite = BubbleObject(0, -7.2f).GetComponent<SpriteRenderer>();
        shooter.shootBubbleTxt = shooter.shootBubbleSprite.GetComponentInChildren<TextMeshPro>();
        // Gives eight starting places: i = 0..7 gives x = −3.5..3.5 in steps of 1, or screen x
        // 190..890 px, at y = 1760 px.
        shooter.startingBubblePositions = Enumerable.Range(0, 8).Select(i => BubbleObject(i - 3.5f, 8).transform).ToList();
        // Runs Start on every new behaviour, so the static instances are set before any command
        // reads them.
        PlayerLoop.Frame();
    }

    // A blank sprite with a body and a text label as its child.
    static GameObject BubbleObject(float x, float y)
    {
        var bubble = new GameObject();
        bubble.transform.position = new Vector3(x, y, 0);
        bubble.AddComponent<SpriteRenderer>();
        bubble.AddComponent<Rigidbody2D>();
        new GameObject().AddComponent<TextMeshPro>().transform.SetParent(bubble.transform);
        return bubble;
    }

    // Runs one typed command, then a frame, and prints the screen.
    public static void Command(string line)
    {
        string[] words = line.Split(' ');
        // Play is ignored once the menu is hidden, so a second "play" does nothing.
        if (words[0] == "play" && CanvasControl.instance.mainMenu.activeSelf) shooter.StartGame();
        if (words[0] == "aim")
        {
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
            // On the first aim heldLastFrame is still false, so this frame sees a button press; a
            // later aim only sees the button held.
            Input.buttonHeld = true;
            PlayerLoop.Frame();
        }
        // The frame at the end still has heldLastFrame true, so it sees the release.
        if (words[0] == "fire") Input.buttonHeld = false;
        // Runs 1/60 s frames until the time has passed, so "wait 1" gives about 60 frames.
        if (words[0] == "wait") PlayerLoop.Run(float.Parse(words[1]));
        if (words[0] == "pause" || words[0] == "resume") PlayerLoop.Send("OnApplicationPause", words[0] == "pause");
        if (words[0] == "quit") PlayerLoop.Send("OnApplicationQuit");
        // Every command, including an unknown word, ends with this one frame.
        PlayerLoop.Frame();
        Console.WriteLine($"menu shown {CanvasControl.instance.mainMenu.activeSelf}, score {CanvasControl.instance.scoreTxt.text}, next {(shooter.shootBubbleSprite.gameObject.activeSelf ? shooter.shootBubbleTxt.text : "hidden")}, arrow {shooter.arrow.eulerAngles.z:F0}");
        foreach (Bubble bubble in GameSaver.instance.bubblesParent.GetComponentsInChildren<Bubble>())
        {
            Vector3 position = bubble.transform.position;
            Console.WriteLine($"  {bubble.GetComponentInChildren<TextMeshPro>().text} {bubble.state} at {position.x:F2}, {position.y:F2}");
        }
    }

    public static void Main()
    {
        LoadScene();
        string line;
        do
        {
            // The end of input counts as quit, so the loop sends OnApplicationQuit and stops.
            line = Console.ReadLine() ?? "quit";
            Command(line);
        } while (line != "quit");
    }
}
