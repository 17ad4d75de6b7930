/*
 * Clones the bubble prefab, children included, under the shared parent; its Start sets the
 * instance.
 */
using UnityEngine;

public class BubbleSpawner : MonoBehaviour
{
    public static BubbleSpawner instance;

    public Bubble bubblePrefab;
    public Transform bubblesParent;

    private void Start()
    {
        instance = this;
    }

    public Bubble GetBubble()
    {
        return Instantiate(bubblePrefab, bubblesParent);
    }
}
