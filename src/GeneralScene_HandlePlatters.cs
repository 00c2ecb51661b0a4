/*
 * Shows each node only while it lies within 75 degrees of the main camera's view direction and
 * neither the viewer nor the help panel is open. When a node is shown, its audio fades in; when it
 * is hidden, a temporary copy of its audio fades out.
 */
using UnityEngine;
using System.Collections;

public class GeneralScene_HandlePlatters : MonoBehaviour
{
    public GameObject[] 
        nodes;
    public GameObject mainCamera;
    public Viewer_General viewer;
    public GameObject helpPanel;

    void Update()
    {
        foreach (GameObject node in nodes)
        {
            // forward points from the node to the camera and backward is the camera's reversed
            // view direction, so a small angle means the node is ahead of the camera.
            Vector3 forward = (mainCamera.transform.position) - node.transform.position;
            Vector3 backward = -mainCamera.transform.forward;
            float a = Vector3.Angle(forward, backward);
            if (a < 75 && !viewer.viewerIsActive && !helpPanel.activeSelf)
            {
                if (!node.activeSelf)
                {
                    node.SetActive(true);
                    StartCoroutine(FadeInAudio(node.GetComponent<AudioSource>()));
                }
            }
            else
            {
                if (node.activeSelf)
                {
                    // Deactivating the node stops its AudioSource, so the coroutine copies its
                    // clip and playback time before the first yield, while the source is still
                    // live.
                    StartCoroutine(FadeOutAudioAndClose(node.GetComponent<AudioSource>()));
                    node.SetActive(false);

                }
            }
        }

    }

    IEnumerator FadeInAudio(AudioSource aus)
    {
        float fadeTime = 1f;
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < fadeTime)
        {

            // Volume rises linearly to 0.25 over one real-time second, e.g. 0.5 s gives 0.125;
            // realtimeSinceStartup ignores timeScale.
            float rat = (Time.realtimeSinceStartup - startTime) / fadeTime;
            aus.volume = 0.25f * rat;
            yield return null;
        }
        aus.volume = 0.25f;

    }

    IEnumerator FadeOutAudioAndClose(AudioSource aus)
    {
        GameObject audioTemp = new GameObject("TempAudio");
        AudioSource aus2 = audioTemp.AddComponent<AudioSource>();
        audioTemp.transform.position = aus.gameObject.transform.position;
        aus2.clip = aus.clip;
        aus2.time = aus.time;
        aus2.Play();
        float fadeTime = 1f;
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - startTime < fadeTime)
        {

            float rat = (Time.realtimeSinceStartup - startTime) / fadeTime;
            aus2.volume = 0.25f - rat / 4f;
            yield return null;
        }
        aus2.volume = 0f;
        Destroy(audioTemp);
    }
}
