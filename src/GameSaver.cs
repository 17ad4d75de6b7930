/*
 * Persists a bubble-shooter session: the score and next shooter number go to PlayerPrefs, while
 * each live bubble under a parent transform is written as JSON to a file in persistent storage.
 * Save runs on quit or pause; Load reads the file back, restores the stored score, and returns an
 * empty set when the file is missing or unreadable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameSaver : MonoBehaviour {

    public Transform bubblesParent;

    public static GameSaver instance;

    string dataPath = string.Empty;

    public int LastNumber {
        // Falls back to 1 when nothing has been stored yet.
        get { return PlayerPrefs.GetInt("lastnumber", 1); }
        set { PlayerPrefs.SetInt("lastnumber", value); }
    }

    public int SavedScore {
        get { return PlayerPrefs.GetInt("SavedScore", 1); }
        set { PlayerPrefs.SetInt("SavedScore", value); }
    }
    private void Start() {
        instance = this;
        // Save and Load both rely on this path, which stays empty until Start runs.
        dataPath = Application.persistentDataPath + "/bubblesInfoss.dat";

    }
    public void Save() {
        if (!CanvasControl.instance.gameStarted) return;
        LastNumber = Shooter.nextNumber;

        SavedScore = CanvasControl.instance.score;

        Bubble[] b = bubblesParent.GetComponentsInChildren<Bubble>();

        // The score is stored before this check, so an empty board keeps the previous bubble file.
        if (b == null || b.Length <= 0) return;

        SceneBubbles bubs = new SceneBubbles();

        for (int i = 0; i < b.Length; i++) {

            if (b[i].state == BubbleState.live) {
                BubbleToSave bb = new BubbleToSave();
                bb.posX = b[i].transform.position.x;
                bb.posY = b[i].transform.position.y;
                bb.posZ = b[i].transform.position.z;
                bb.number = b[i].number;

                bubs.bubblesToSave.Add(bb);
            }

        }
        Debug.Log("saved count " + bubs.bubblesToSave.Count);


        File.WriteAllText(dataPath, JsonUtility.ToJson(bubs));

    }
    public SceneBubbles Load() {
        if (File.Exists(dataPath)) {
            string json = File.ReadAllText(dataPath);

            SceneBubbles data = new SceneBubbles();
            try {
                // Null results and malformed JSON both fall back to an empty set.
                data = JsonUtility.FromJson<SceneBubbles>(json) ?? new SceneBubbles();
            }
            catch (ArgumentException) {
                data = new SceneBubbles();
            }

            CanvasControl.instance.score = SavedScore;
            CanvasControl.instance.AddScore(0);
            return data;
        }
        else
            return new SceneBubbles();
    }

    private void OnApplicationQuit() {
        Save();
    }
    private void OnApplicationPause(bool pauseStatus) {
        // Saves only when pausing, not when resuming.
        if (pauseStatus) {
            Save();
        }
    }
}
