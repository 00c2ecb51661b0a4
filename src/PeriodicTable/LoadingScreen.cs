/*
 * Runs the startup sequence once. It copies the Vuforia tracker files to persistent storage, tries
 * to download a remote text file, and loads scene 1 while filling the bar. It then turns the
 * loader away and the continue prompt in. On release of a click it shows the main menus and
 * destroys itself. The first fifth of the bar tracks the download and the rest tracks the scene
 * load.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PeriodicTable
{
	public class LoadingScreen : MonoBehaviour 
	{
		AsyncOperation loadingMainScene;

        public UIFilledSprite loadingBar;
        public GameObject LoadContainer;
        public GameObject ContinuePrompt;

		void Start()
		{
			loadingBar.fillAmount = 0;
			StartCoroutine(LoadMainScene());

            ContinuePrompt.SetActive(false);

		}
		IEnumerator LoadMainScene()
		{
			float timeOut = 0;
			float maxTime = 5;

			string trackers = "PeriodicTable";
				
				// Both files are read through WWW and written under persistentDataPath, creating
				// the folder first. They are awaited with no timeout.
				WWW datFile = new WWW(Application.streamingAssetsPath + "/Vuforia/" + trackers + ".dat");
				WWW xmlFile = new WWW(Application.streamingAssetsPath + "/Vuforia/" + trackers + ".xml");

				while (!datFile.isDone || !xmlFile.isDone)
				{
					yield return null;
				}
				if (!Directory.Exists(Application.persistentDataPath + "/Vuforia/") )
				{
					Directory.CreateDirectory(Application.persistentDataPath + "/Vuforia/");
				}
				File.WriteAllBytes(Application.persistentDataPath + "/Vuforia/" +  trackers + ".dat", datFile.bytes);
				File.WriteAllBytes(Application.persistentDataPath + "/Vuforia/" + trackers + ".xml", xmlFile.bytes);
				datFile.Dispose();
				xmlFile.Dispose();

				
			WWW textFile = new WWW(LanguageAssets.remoteTextFilePath);

			// The download gets up to 5 seconds of summed frame time. On timeout or error nothing
			// is written, and the request is disposed either way.
			while (!textFile.isDone && timeOut < maxTime)
			{
				loadingBar.fillAmount = 0.2f * textFile.progress;
				timeOut += Time.deltaTime;
				yield return null;
			}

			if (timeOut >= maxTime)
			{
				Debug.Log("remotefile timeout");
			}
			else if (textFile.error == null || textFile.error == string.Empty)
			{
				File.WriteAllText(LanguageAssets.downloadedTextFilePath, textFile.text);
			}
			textFile.Dispose();

			loadingBar.fillAmount = 0.2f;

			loadingMainScene = SceneManager.LoadSceneAsync(1);
			while (!loadingMainScene.isDone)
			{
				loadingBar.fillAmount = (0.2f + loadingMainScene.progress * 0.8f);
				yield return null;
			}
			yield return null;

            loadingBar.fillAmount = 1;

            // Needs MainController.i from the loaded scene. Its menus stay hidden until the user
            // taps to continue.
            MainController.i.mainMenus.SetActive(false);
            yield return null;



            // Over one second of real time the loader turns to 90 degrees and the bar runs from
            // 0.8 to 1. Then the prompt turns in from -90 to 0.
            float startTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - startTime < 1)
            {
                float rat = Time.realtimeSinceStartup - startTime;
                LoadContainer.transform.localRotation = Quaternion.Euler(0,90*(rat),0);
                loadingBar.fillAmount = 0.8f + rat * 0.2f;
                yield return null;
            }

            LoadContainer.SetActive(false);
            ContinuePrompt.transform.rotation = Quaternion.Euler(0, -90, 0);
            ContinuePrompt.SetActive(true);

            yield return null;
            startTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - startTime < 1)
            {
                float rat = Time.realtimeSinceStartup - startTime;

                ContinuePrompt.transform.localRotation = Quaternion.Euler(0, (-90 + 90 * (rat)), 0);


                yield return null;
            }


            ContinuePrompt.transform.localRotation = Quaternion.identity;

            while (true)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    // Waits one frame after the release before showing the menus, and one more
                    // before destroying this object, which also ends the coroutine.
                    yield return null;


                    MainController.i.mainMenus.SetActive(true);

                    yield return null;

                    Destroy(gameObject);
                    yield break;
                }

                yield return null;
            }


		}




	}
}
