/*
 * Sets up the board when a game starts and aims and fires bubbles from mouse input. StartGame
 * restores bubbles from the saved scene, or lays out the starting pattern, then prepares the next
 * bubble. Update tracks press, drag and release. Dragging turns the arrow, and release fires the
 * prepared bubble along it. canFire then blocks input until a one-second coroutine spawns the next
 * bubble.
 */
using GameAnalyticsSDK;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Shooter : MonoBehaviour
{
    private bool isPressed;
    private Vector2 startPos;
    private Vector2 endPos;

    public Bubble nextBubble;
    public static int nextNumber;
    public SpriteRenderer shootBubbleSprite;
    public TextMeshPro shootBubbleTxt;

    public Transform arrow;

    private bool canFire = true;

    public List<Transform> startingBubblePositions;

    private void Start()
    {
        GameAnalytics.Initialize();
    }

    void Update()
    {
        // Input is ignored until a bubble is prepared, the game has started and the previous
        // shot's delay has ended.
        if (nextBubble == null || !CanvasControl.instance.gameStarted || !canFire)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            isPressed = true;
            startPos = Input.mousePosition;
        }
        else if (isPressed && Input.GetMouseButton(0))
        {
            Vector2 touchPos = Input.mousePosition;
            // Aim is measured from a fixed point at the screen's horizontal centre, one eighth up
            // from the bottom, for example (540, 240) on a 1080x1920 screen.
            Vector2 diff = (touchPos - new Vector2(Screen.width / 2f, Screen.height / 8f)).normalized;

            arrow.up = diff;

            // eulerAngles.z is in [0, 360), so the two branches keep the arrow within 60 degrees
            // either side of straight up. For example, 75 becomes 60 and 250 becomes 300.
            if (arrow.eulerAngles.z < 180)
            {
                arrow.eulerAngles = new Vector3(0, 0, Mathf.Clamp(arrow.eulerAngles.z, -60, 60));
            }
            else
            {
                arrow.eulerAngles = new Vector3(0, 0, Mathf.Clamp(arrow.eulerAngles.z, 300, 360));
            }
            Debug.Log(diff);
        }
        else if (canFire && isPressed && Input.GetMouseButtonUp(0))
        {
            nextBubble.SetNumber(nextNumber);
            nextBubble.Fire(arrow.up.normalized);
            StartCoroutine(WaitForSpawnNextBubble());
            // Stays false until WaitForSpawnNextBubble finishes, so each release fires only once.
            canFire = false;
        }
    }

    public void StartGame()
    {
        CanvasControl.instance.CloseMainMenu();

        SceneBubbles scene = GameSaver.instance.Load();
        Debug.Log(scene.bubblesToSave.Count);

        // A non-empty save restores each bubble's position and number, and the shooter reuses the
        // saved last number.
        if(scene.bubblesToSave.Count > 0)
        {
            for (int i = 0; i < scene.bubblesToSave.Count; i++)
            {
                Bubble bubble = BubbleSpawner.instance.GetBubble();
                Vector3 position = new Vector3(scene.bubblesToSave[i].posX, scene.bubblesToSave[i].posY, scene.bubblesToSave[i].posZ);
                bubble.transform.position = position;
                bubble.setOnStart = true;
                bubble.SetNumber(scene.bubblesToSave[i].number);
            }

            SpawnNextBubble(true);
        }
        else
        {
            for (int i = 0; i < startingBubblePositions.Count; i++)
            {
                Bubble bubble = BubbleSpawner.instance.GetBubble();
                bubble.transform.position = startingBubblePositions[i].position;
                bubble.setOnStart = true;
                // Starting numbers: positions 0-2 get 1, positions 3-4 get 3, and the rest get 5.
                if (i < 3)
                {
                    bubble.SetNumber(1);
                }
                else if (i < 5)
                {
                    bubble.SetNumber(3);
                }
                else
                {
                    bubble.SetNumber(5);
                }
            }
            SpawnNextBubble();

            // Only a fresh layout resets the score.
            CanvasControl.instance.score = 0;
            CanvasControl.instance.AddScore(0);
        }
    }

    void SpawnNextBubble(bool fromLoad = false)
    {
        // Random.Range with ints excludes the maximum, so this gives 1 to 3, shown as 2, 4 or 8.
        nextNumber = Random.Range(1, 4);
        if(fromLoad)
        {
            nextNumber = GameSaver.instance.LastNumber;
        }
        nextBubble = BubbleSpawner.instance.GetBubble();
        nextBubble.transform.position = shootBubbleSprite.transform.position;
        shootBubbleSprite.color = CanvasControl.instance.GetColor(nextNumber);
        shootBubbleTxt.text = Mathf.Pow(2, nextNumber).ToString();
    }

    IEnumerator WaitForSpawnNextBubble()
    {
        // The preview stays hidden for the one-second delay between shots.
        shootBubbleSprite.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);

        shootBubbleSprite.gameObject.SetActive(true);
        SpawnNextBubble();
        canFire = true;
    }
}
