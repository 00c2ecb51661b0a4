/*
 * Copies each named tracker dataset's .dat and .xml pair from StreamingAssets/QCAR into
 * persistentDataPath/QCAR, once per app run, guarded by a static flag. The first failed read logs
 * the error, sets the flag and stops, leaving later datasets uncopied. The flag is set on success
 * and failure alike, so it marks completion rather than success.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class CopyTrackerDataSets : MonoBehaviour
{
    public static bool trackersInitialized = false;

    public string[] trackerSetNames;

    void Awake()
    {
        // The static flag survives scene loads, so later instances skip the copy.
        if(!trackersInitialized) StartCoroutine("CopyTrackerSets");     
	}
	
	IEnumerator CopyTrackerSets()
    {
		for(int i = 0; i < trackerSetNames.Length; ++i)
        {
			string uri = Application.streamingAssetsPath + "/QCAR/" + trackerSetNames[i];
			WWW www = new WWW(uri + ".dat");
	        while (!www.isDone) {
	            yield return null;
	        }
	        if (!string.IsNullOrEmpty(www.error))
	        {
	            Debug.Log("Couldn't retrieve " + trackerSetNames[i] + ".dat\n" + www.error);
                www.Dispose();
                trackersInitialized = true;
	            yield break;
	        }
	        // The directory is created before the first write.
	        if (!Directory.Exists(Application.persistentDataPath + "/QCAR/")) {
	            Directory.CreateDirectory(Application.persistentDataPath + "/QCAR/");
	        }
	        // WriteAllBytes replaces any file already at that path.
	        File.WriteAllBytes(Application.persistentDataPath + "/QCAR/" + trackerSetNames[i] + ".dat", www.bytes);
	        www.Dispose();

			// The .xml comes from the same base path as the .dat.
			www = new WWW(uri + ".xml");
	        while (!www.isDone) {
	            yield return null;
	        }
	        if (!string.IsNullOrEmpty(www.error))
	        {
	            Debug.Log("Couldn't retrieve " + trackerSetNames[i] + ".xml\n" + www.error);
                www.Dispose();
                trackersInitialized = true;
	            yield break;
	        }
	        File.WriteAllBytes(Application.persistentDataPath + "/QCAR/" + trackerSetNames[i] + ".xml", www.bytes);
	        www.Dispose();
	    }
        trackersInitialized = true;
    }
}
