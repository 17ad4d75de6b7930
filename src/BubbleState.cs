/*
 * Enumerates the stages of a bubble, from waiting to fire to dead.
 */
using GameAnalyticsSDK;
using TMPro;
using UnityEngine;

public enum BubbleState
{
    waitingToFire,
    live,
    merging,
    dead
}
