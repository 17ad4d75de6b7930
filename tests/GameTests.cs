/*
 * Drives the example scene through Program.Command in four cases and checks the board, the shooter
 * and the save file. The cases are a new game, aiming and firing, saving on pause and restoring on
 * play, and a malformed save. Each test gives Application a new temp data folder before it loads,
 * so one test's saves never reach another.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

// One class: the stand-ins hold static state, so these tests run one after another.
public class GameTests
{
    /// <summary>
    /// Reads whatever scene the latest LoadScene built.
    /// </summary>
    static Shooter Shooter => Program.shooter;
    static CanvasControl Canvas => CanvasControl.instance;
    /// <summary>
    /// The save file, inside the data folder that LoadScene set for this test.
    /// </summary>
    static string SaveFile => Application.persistentDataPath + "/bubblesInfoss.dat";

    static void LoadScene()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Program.LoadScene();
    }

    /// <summary>
    /// Bubbles still waiting to fire are left out, so only the board's live bubbles count.
    /// </summary>
    static Bubble[] Live() =>
        GameSaver.instance.bubblesParent.GetComponentsInChildren<Bubble>().Where(b => b.state == BubbleState.live).ToArray();

    // A bubble's sprite shows the number's colour, and its label 2^number.
    static void AssertShows(int number, Component sprite)
    {
        Assert.Equal(Canvas.GetColor(number), sprite.GetComponent<SpriteRenderer>().color);
        Assert.Equal(Math.Pow(2, number).ToString(), sprite.GetComponentInChildren<TextMeshPro>().text);
    }

    [Fact]
    public void PlayStartsANewBoard()
    {
        LoadScene();
        Program.Command("play");

        Assert.False(Canvas.mainMenu.activeSelf);
        Assert.Equal("0", Canvas.scoreTxt.text);
        // A new board must hold these numbers in this order, one per starting place.
        Assert.Equal(new[] { 1, 1, 1, 3, 3, 5, 5, 5 }, Live().Select(b => b.number));
        Assert.All(Live(), b => AssertShows(b.number, b));
        Assert.InRange(Shooter.nextNumber, 1, 3);
        AssertShows(Shooter.nextNumber, Shooter.shootBubbleSprite);
    }

    [Fact]
    public void ReleaseFiresTheShownBubbleAlongTheClampedArrow()
    {
        LoadScene();
        Program.Command("play");
        Bubble fired = Shooter.nextBubble;
        int shown = Shooter.nextNumber;

        // Aimed from (540, 240): far left and far right clamp at 60 degrees, up and right is 45.
        Program.Command("aim 0 240");
        Assert.Equal(60, Shooter.arrow.eulerAngles.z, 3);
        Program.Command("aim 1080 240");
        // Aiming right gives −60, which is kept in range as (−60 % 360 + 360) % 360 = 300.
        Assert.Equal(300, Shooter.arrow.eulerAngles.z, 3);
        Program.Command("aim 1080 780");
        Assert.Equal(315, Shooter.arrow.eulerAngles.z, 3);
        Program.Command("fire");

        Assert.Equal(BubbleState.live, fired.state);
        AssertShows(shown, fired);
        Vector2 velocity = fired.GetComponent<Rigidbody2D>().velocity;
        // At 315 degrees, up is (−sin 315°, cos 315°) = (0.707, 0.707), so with the prefab speed
        // of 10 each part is about 7.07.
        Assert.Equal(fired.speed * MathF.Sqrt(0.5f), velocity.x, 3);
        Assert.Equal(velocity.x, velocity.y, 3);
        Assert.False(Shooter.shootBubbleSprite.gameObject.activeSelf);

        // While the shot bubble is hidden, a second aim and fire must leave the fired bubble's
        // velocity unchanged.
        Program.Command("aim 540 1000");
        Program.Command("fire");
        Assert.Equal(velocity, fired.GetComponent<Rigidbody2D>().velocity);

        // After a second the shooter shows again, with a fresh bubble waiting to fire.
        Program.Command("wait 1");
        Assert.True(Shooter.shootBubbleSprite.gameObject.activeSelf);
        Assert.Equal(BubbleState.waitingToFire, Shooter.nextBubble.state);
    }

    [Fact]
    public void PauseSavesTheBoardAndPlayRestoresIt()
    {
        LoadScene();
        Program.Command("play");
        Program.Command("aim 1080 780");
        Program.Command("fire");
        Program.Command("wait 1");
        // Set directly instead of through AddScore, so the text only reads "7" once the saved
        // board is restored.
        Canvas.score = 7;
        Program.Command("pause");
        var saved = Live().Select(b => (b.number, b.transform.position)).ToList();
        int next = Shooter.nextNumber;

        // The stub keeps the data folder across this load, because only the test's own LoadScene
        // gives a new one.
        Program.LoadScene(); // the same data folder
        Program.Command("pause"); // before Play: the earlier save stays
        Program.Command("play");

        // The eight starting bubbles plus the one that was fired.
        Assert.Equal(9, saved.Count);
        Assert.Equal(saved, Live().Select(b => (b.number, b.transform.position)));
        Assert.Equal("7", Canvas.scoreTxt.text);
        Assert.Equal(next, Shooter.nextNumber);
    }

    [Fact]
    public void MalformedSaveGivesAFreshBoardAndQuitSavesButResumeDoesNot()
    {
        LoadScene();
        // Text that is not JSON, so reading the save fails and play must start a fresh board.
        File.WriteAllText(SaveFile, "{ not json");
        Program.Command("play");
        Assert.Equal("0", Canvas.scoreTxt.text);
        Assert.Equal(8, Live().Length);

        Program.Command("resume");
        // Resume must leave the bad file exactly as it was.
        Assert.Equal("{ not json", File.ReadAllText(SaveFile));
        Program.Command("quit");
        // Quit must write the eight live bubbles as valid JSON.
        Assert.Equal(8, JsonUtility.FromJson<SceneBubbles>(File.ReadAllText(SaveFile)).bubblesToSave.Count);
    }
}
