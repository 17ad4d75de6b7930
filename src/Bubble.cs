/*
 * Holds one bubble's number, state and speed, and a bubble flagged setOnStart goes live at Start.
 * SetNumber shows the number's colour and 2^n as the label, so 3 shows "8". Fire makes the bubble
 * live and sets its velocity to the direction times speed.
 */
using TMPro;
using UnityEngine;

public class Bubble : MonoBehaviour
{
    public BubbleState state;
    public int number;
    public bool setOnStart;
    public float speed;

    private void Start()
    {
        // A bubble placed on the board by StartGame is live from the start.
        if (setOnStart)
        {
            state = BubbleState.live;
        }
    }

    public void SetNumber(int n)
    {
        number = n;
        GetComponent<SpriteRenderer>().color = CanvasControl.instance.GetColor(n);
        GetComponentInChildren<TextMeshPro>().text = Mathf.Pow(2, n).ToString();
    }

    public void Fire(Vector3 direction)
    {
        state = BubbleState.live;
        GetComponent<Rigidbody2D>().velocity = direction * speed;
    }
}
