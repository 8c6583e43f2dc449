using UnityEngine.UI;

/// <summary>
/// The outline on the game's labels and circles; the screens tint it through effectColor.
/// </summary>
public class CustomOutline : Outline
{
}
