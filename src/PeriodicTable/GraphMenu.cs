using UnityEngine;

using System.Collections;



namespace PeriodicTable
{

/// <summary>
/// Grows each "Piece" from flat to its saved scale, then eases it to unit scale, then restores
/// colliders.
/// </summary>
public class GraphMenu : MonoBehaviour

{

	public GameObject Graph;

	public AudioClip phaseUP, phaseDOWN;



	private System.Collections.Generic.Dictionary<GameObject, Vector3>  fullScales = new System.Collections.Generic.Dictionary<GameObject, Vector3>();







	void Awake()

	{
		
	}

	void Start()

	{

		for (int i = 0; i < Graph.transform.GetChildCount(); ++i)
		{
			GameObject obj = Graph.transform.GetChild(i).gameObject;
			// Only direct children named "Piece" are animated. The scale they have at Start
			// becomes the target of the first phase.
			if (obj.name == "Piece")
            {
				fullScales.Add(obj, obj.transform.localScale);
			}
		}
	}

	void OnEnable()
	{
        // Each enable restarts the animation from the beginning.
        StopAllCoroutines();
        StartCoroutine(ScaleUp());
	}
	void OnDisable()
	{
		
	}


	IEnumerator ScaleUp()
    {
        // Colliders are removed so clicks cannot hit pieces mid-animation. They are re-added at
        // the end.
        foreach (MeshCollider m in Graph.GetComponentsInChildren<MeshCollider>())
        {
			Destroy(m);
        }

        yield return null;

		float startTime = Time.realtimeSinceStartup, elapse = 1.0f;
		float ratio = 0.01f;
		Vector3 flat = Vector3.one;
		flat.z = 0;

        NGUITools.PlaySound(phaseUP);

        while (ratio < 1.0f)
        {
            // Squaring the ratio gives an ease-in over one second. Lerp clamps, so an overshoot on
            // the last frame stays at full scale.
            ratio = (Time.realtimeSinceStartup - startTime) / elapse;
			foreach (GameObject b in fullScales.Keys)
            {
                b.transform.localScale = Vector3.Lerp(flat, fullScales[b], ratio*ratio);
            }
			yield return null;
        }

		foreach (GameObject b in fullScales.Keys)
		{
			b.transform.localScale = fullScales[b];
		}

		startTime = Time.realtimeSinceStartup;
		ratio = 0;
		elapse = 1.0f;

		NGUITools.PlaySound(phaseDOWN);

		// The second phase is split at 0.5 only to play phaseDOWN a second time halfway through.
		// Ratio keeps running from the same start time.
		while (ratio < 0.5)
        {
            ratio = (Time.realtimeSinceStartup - startTime) / elapse;

            foreach (GameObject b in fullScales.Keys)
            {
                b.transform.localScale = Vector3.Lerp(fullScales[b], Vector3.one, ratio*ratio);
            }

            yield return null;
        }

        NGUITools.PlaySound(phaseDOWN);
		while (ratio < 1.0f)
		{
			ratio = (Time.realtimeSinceStartup - startTime) / elapse;

			foreach (GameObject b in fullScales.Keys)
			{
				b.transform.localScale = Vector3.Lerp(fullScales[b], Vector3.one, ratio*ratio);
			}

			yield return null;
		}

        foreach (GameObject b in fullScales.Keys)
        {
            b.transform.localScale = Vector3.one;
            // Each Piece must have at least one child to receive the convex collider.
            b.transform.GetChild(0).gameObject.AddComponent<MeshCollider>().convex = true;
        }
	}

	void Update()

	{
		RaycastHit hit;

		if (Input.GetMouseButtonDown(0) && Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit))

		{

			GraphMenuElement mElement = hit.collider.GetComponent<GraphMenuElement>();



			if (mElement != null)

			{

				GraphController.i.SelectElement(mElement.element);

			}

		}

	}

}

}
