// Stand-in for TextMeshPro: a text component that only holds its text.
namespace TMPro;

public class TextMeshPro : UnityEngine.Component
{
    public string text;
}
