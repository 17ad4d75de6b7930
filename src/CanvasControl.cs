/*
 * Holds the menu, score text and bubble colours, and its Start sets the static instance the other
 * scripts read. CloseMainMenu hides the menu and marks the game started. AddScore adds the points
 * and shows the new total.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class CanvasControl : MonoBehaviour
{
    public static CanvasControl instance;

    public GameObject mainMenu;
    public TextMeshPro scoreTxt;
    // Colour of each bubble number, starting at 1.
    public List<Color> bubbleColors;

    public bool gameStarted;
    public int score;

    private void Start()
    {
        instance = this;
    }

    public void CloseMainMenu()
    {
        mainMenu.SetActive(false);
        gameStarted = true;
    }

    public void AddScore(int points)
    {
        score += points;
        scoreTxt.text = score.ToString();
    }

    public Color GetColor(int number)
    {
        return bubbleColors[number - 1];
    }
}
