using UnityEngine;

/// <summary>
/// Sits on a language flag button and names the language the flag stands for.
/// </summary>
public class EnumLanguage : MonoBehaviour
{
	public Language language;
}
