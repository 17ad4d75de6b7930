// Stand-in for the GameAnalytics SDK, an outside service: it sends nothing.
namespace GameAnalyticsSDK;

public static class GameAnalytics
{
    public static void Initialize() => UnityEngine.Debug.Log("GameAnalytics stand-in: nothing is sent");
}
