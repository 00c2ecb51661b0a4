/*
 * Puzzle settings held as public fields on a scene object: index, type, bundle version, thumbnail
 * and fun-fact count; it has no behaviour.
 */
using UnityEngine;

public class PuzzleStatsNode : MonoBehaviour
{
	public int puzzleIndex;
	public CodeRedemption.PuzzleType puzzleType;
	public string puzzleInternalName;
	public int assetBundleVersionNumber;
	public bool hasAdditionalAssets;
	public Texture puzzleThumbnail;
	public bool loadFunFactsFromAssetBundle;
	public int numberOfFunFactNodes;
}
