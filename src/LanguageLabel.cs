using UnityEngine.UI;

/// <summary>
/// A text of the interface; the game sets its text from the language table.
/// </summary>
public class LanguageLabel : Text
{
}
