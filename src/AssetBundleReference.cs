/*
 * Keeps one persistent instance that downloads asset bundles through the WWW cache and then loads
 * a scene of the same name asynchronously. It reports progress to an optional bar and a public
 * float. The main load splits progress in halves: the scene bundle download fills 0 to 0.5 and an
 * optional additional bundle fills 0.5 to 1, then the level load reports its own 0 to 1. A
 * separate fun-fact path downloads only the additional bundle and raises loadingFunFactData while
 * it runs. A newly awakened instance unloads the previous one's bundles and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleReference : MonoBehaviour
{
    public static AssetBundleReference i;

    public AssetBundle bundle;
    AssetBundle sceneBundle;
    public UIProgressBar downloadProgress;
    public float downloadProgressFloat;
    public GameObject cannotConnectToInternetPrompt;

    public bool clearCacheOnAwake;

    public bool useDebug = false;

    [HideInInspector]
    public bool loadingFunFactData = false;

    private void Awake()
    {
        // UnloadBundles reads the static i, which here is still the previous instance, so the old
        // bundles are unloaded before i is replaced.
        if (i != null)
        {
            UnloadBundles();
            Destroy(i.gameObject);
        }
        i = this;
        useDebug = false;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Works on the static instance's fields, not necessarily this object's; Unload(true) also
    /// destroys objects loaded from the bundles.
    /// </summary>
    public void UnloadBundles()
    {
        if (i.bundle != null)
        {
            i.bundle.Unload(true);
        }
        if (i.sceneBundle != null)
        {
            i.sceneBundle.Unload(true);
        }
    }

    public static void LoadBundle(string _bundleName, string _path, int _bundleVersionNumber, bool _additionalAssets = false, bool debug = false)
    {
        i.Load(_bundleName, _path, _bundleVersionNumber, _additionalAssets, debug);
    }

    public void Load(string _bundleName, string _path, int _bundleVersionNumber, bool _additionalAssets = false, bool debug = false)
    {
        // Releases the current additional-assets bundle before starting a new load.
        if (bundle != null)
        {
            bundle.Unload(true);
            bundle = null;
        }
        StartCoroutine(LoadingBundle(_bundleName, _path, _bundleVersionNumber, _additionalAssets, debug));
    }

    IEnumerator LoadingBundle(string _bundleName, string _path, int _bundleVersionNumber, bool _additionalAssets = false, bool debug = false)
    {
        yield return null;
        string path = _path;
        Debug.Log(path);
        WWW www = null;
        // The scene bundle is downloaded only when the scene is not already loadable.
        if (!Application.CanStreamedLevelBeLoaded(_bundleName))
        {
            // The version number keys the cache, so a cached copy with the same version is reused
            // instead of being downloaded again.
            www = WWW.LoadFromCacheOrDownload(path + ".unity3d", _bundleVersionNumber);
            while (!www.isDone)
            {
                if (downloadProgress)
                {
                    downloadProgress.value = www.progress * 0.5f;
                }
                downloadProgressFloat = www.progress * 0.5f;
                yield return null;
            }
            // On error the prompt is shown and the coroutine ends, so no scene is loaded.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                cannotConnectToInternetPrompt.SetActive(true);
                www.Dispose();
                yield break;
            }
            // Holding the bundle makes its scene loadable by name and lets UnloadBundles release
            // it later.
            sceneBundle = www.assetBundle;
            www.Dispose();
        }
        System.GC.Collect();

        if (_additionalAssets)
        {
            www = WWW.LoadFromCacheOrDownload(path + "_Additional.unity3d", _bundleVersionNumber);
            while (!www.isDone)
            {
                if (downloadProgress)
                {
                    // Scales the second download into the upper half, e.g. 0.6 shows 0.8.
                    downloadProgress.value = www.progress * 0.5f + 0.5f;
                }
                downloadProgressFloat = www.progress * 0.5f + 0.5f;
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                cannotConnectToInternetPrompt.SetActive(true);
                www.Dispose();
                yield break;
            }
            bundle = www.assetBundle;
            yield return null;
            www.Dispose();
            System.GC.Collect();
            yield return null;
        }

        yield return null;
        // Fixed three-second pause before the level load starts.
        yield return new WaitForSeconds(3.0f);
        AsyncOperation loadingLevel = Application.LoadLevelAsync(_bundleName);
        while (!loadingLevel.isDone)
        {
            if (downloadProgress)
            {
                downloadProgress.value = loadingLevel.progress;
            }
            downloadProgressFloat = loadingLevel.progress;
            yield return null;
        }

        yield return null;
        yield return null;
    }

    public void LoadFunFacts(string _bundleName, string _path, int _bundleVersionNumber)
    {
        if (bundle != null)
        {
            bundle.Unload(true);
            bundle = null;
        }
        StartCoroutine(LoadingFunFacts(_bundleName, _path, _bundleVersionNumber));
    }

    IEnumerator LoadingFunFacts(string _bundleName, string _path, int _bundleVersionNumber)
    {
        // Set before the first yield, so pollers see it at once. On a download error the coroutine
        // exits before clearing it, so it stays true.
        loadingFunFactData = true;
        downloadProgressFloat = 0.0f;

        yield return null;
        string path = _path;
        Debug.Log(path);
        WWW www;

        www = WWW.LoadFromCacheOrDownload(path + "_Additional.unity3d", _bundleVersionNumber);
        while (!www.isDone)
        {
            // Here the download uses the full 0 to 1 range, with no halving.
            downloadProgressFloat = www.progress;

            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(www.error);
            cannotConnectToInternetPrompt.SetActive(true);
            www.Dispose();
            yield break;
        }
        bundle = www.assetBundle;
        yield return null;
        www.Dispose();
        
        loadingFunFactData = false;
    }
    
}
