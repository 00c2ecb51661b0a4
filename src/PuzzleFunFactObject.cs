using UnityEngine;

public class PuzzleFunFactObject : MonoBehaviour
{
	public string objectName; //text key of the fun fact's title
	public string[] funFactKeys; //text keys of the fun facts, one is picked at random

	public string randomTranslatedFunFact
	{
		get { return LanguageAssets.GetText(funFactKeys[Random.Range(0, funFactKeys.Length)]); }
	}
}
