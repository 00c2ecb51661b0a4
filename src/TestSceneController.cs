/*
 * Test scene buttons choose an asset bundle name and whether to load additional assets.
 * StartLoading then hides the buttons, shows the loading bar and asks AssetBundleReference to load
 * that bundle.
 */
using UnityEngine;

public class TestSceneController : MonoBehaviour {

	public bool loadAdditionalAssets = false;
	public GameObject buttons;
	public GameObject loadingBar;
	public int assetBundleVersionNumber;
	public string assetBundleName = "Dinosaurs";
	
	
	public void LoadDinosaurs()
	{
		assetBundleName = "Dinosaurs";
		loadAdditionalAssets = true;
		
		StartLoading();
	
	}
	
	public void LoadInsects()
	{
		assetBundleName = "Insects";
		loadAdditionalAssets = false;
		
		StartLoading();
	}
	
	public void LoadSeaLife()
	{
		assetBundleName = "SeaLife";
		loadAdditionalAssets = true;
		
		StartLoading();
	}
	
	public void LoadSolar()
	{
		assetBundleName = "Solar";
		loadAdditionalAssets = false;
		
		StartLoading();
		
	}
	
	void StartLoading()
	{
		loadingBar.SetActive(true);
		buttons.SetActive(false);
		
		// The bundle path is streamingAssetsPath/TestingPackages/ followed by the name, for
		// example TestingPackages/Insects.
		AssetBundleReference.LoadBundle(assetBundleName, Application.streamingAssetsPath + "/TestingPackages/" + assetBundleName, assetBundleVersionNumber, loadAdditionalAssets, true);
	}
}
