/*
 * Serializable bubble records, each a position and number, listed together so GameSaver.Load can
 * return a saved board.
 */
using System.Collections.Generic;

[System.Serializable]
public class BubbleToSave
{
    public float posX;
    public float posY;
    public float posZ;
    public int number;
}

[System.Serializable]
public class SceneBubbles {
    public List<BubbleToSave> bubblesToSave;
    public SceneBubbles() { bubblesToSave = new List<BubbleToSave>(); }
}
