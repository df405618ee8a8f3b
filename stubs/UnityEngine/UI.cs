// Stands in for Unity's engine (no Unity here): UI text, which nothing draws.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}
