/*
 * Draws a beam from below the main camera to a point 100 units ahead and works as a gaze pointer.
 * Whatever the screen-centre ray hits gets a highlight texture, and keeping it under the centre
 * for longer than timeToFocus raises one two-finger tap at the screen centre. The component starts
 * disabled; enabling it shows the beam and sets the static isLaser flag, and disabling it clears
 * the highlight and the selection. Each frame Update raycasts, redraws the beam, and lets a click
 * near the top centre of the screen cycle the beam shape. OptionsMenu and LaserPointerToggleButton
 * switch it on and off through the static instance i.
 */
using UnityEngine;


namespace PeriodicTable
{

public class LaserPointer : MonoBehaviour
{
    /// <summary>
    /// isLaser is kept in step by OnEnable and OnDisable; clearing it from elsewhere makes the next
    /// Update switch the component off.
    /// </summary>
    public static bool wasLaserPointerUsed = false;
	public static bool isLaser = false;

	public static LaserPointer i;
	/// <summary>
	/// 0 draws a straight beam, 1 a tapering spiral and 2 a tapering figure-eight wave; any other
	/// value is drawn straight.
	/// </summary>
	public int lineMode = 0;


	public GameObject selectedObject;
	/// <summary>
	/// Seconds of steady gaze before a tap; OptionsMenu loads it from PlayerPrefs and changes it.
	/// </summary>
	public static float timeToFocus = 1;
	public float timePassed = 0;

	/// <summary>
	/// Stops repeat taps while the gaze stays on the object that was already tapped.
	/// </summary>
	public bool hasTapped = false;

	public LineRenderer laserBeam;
	Vector3[] points;
	Vector3 hitPoint;
	public Texture2D highlightTexture;

	void Tap()
	{
		FingerGestures.RaiseOnTwoFingerTap(new Vector2(Screen.width/2, Screen.height/2));
	}
    
    void Awake()
    {
        i = this;
    }

    // Use this for initialization
    void Start()
	{
		// The pointer stays off until a toggle enables it.
		laserBeam.enabled = false;
        enabled = false;
	}

	void OnEnable()
	{
		// Reallocated on each enable; UpdateVertices fills slots 0 and 249 every frame and the
		// middle slots only in the wave modes.
		points = new Vector3[250];
		laserBeam.enabled = true;
        isLaser = true;
    }

	void OnDisable()
	{
        if (laserBeam != null)
		    laserBeam.enabled = false;
        isLaser = false;
        ReleaseHighlight();
        selectedObject = null;
    }

	// Update is called once per frame
	void Update()
	{
		if(!isLaser)
        {
            this.enabled = false;
			return;
        }
		TestCam();
		
		UpdateVertices();

        // The click must fall within 100 px either side of the horizontal centre and within 100 px
        // of the top edge, since mousePosition.y counts from the bottom; on 1920x1080 that means x
        // between 860 and 1060 and y above 980.
        if(Input.GetMouseButtonDown(0))
        {
            if(Input.mousePosition.x < Screen.width/2 + 100)
            {
                if (Input.mousePosition.x > Screen.width / 2 - 100)
                {
                    if (Mathf.Abs(Screen.height - Input.mousePosition.y) < 100)
                    {
                        lineMode = (lineMode + 1) % 3;
                    }
                }
            }
        }
	}

    void UpdateVertices()
    {
        // The beam starts 5 units below the camera so it does not cover the view, and it ends 100
        // units ahead.
        points[0] = MainController.mainCamera.transform.position - MainController.mainCamera.transform.up * 5;
        points[249] = MainController.mainCamera.transform.position + MainController.mainCamera.transform.forward * 100;
        Vector3 direction = points[249] - points[0];
        direction.Normalize();

        Quaternion q = Quaternion.LookRotation(direction);
        // The object is turned to the beam direction only to read its up and right axes, then set
        // back to identity.
        transform.rotation = Quaternion.LookRotation(direction);
        Vector3 up = transform.up;
        Vector3 right = transform.right;
        transform.rotation = Quaternion.identity;
        Debug.DrawLine(transform.position, transform.position + direction*10, Color.cyan);
        Debug.DrawLine(transform.position, transform.position + up * 15, Color.white);
        Debug.DrawLine(transform.position, transform.position + right * 20, Color.grey);

        switch (lineMode)
        {
            case 2:
                laserBeam.SetVertexCount(250);
                laserBeam.SetPosition(0, points[0]);
                for (int i = 1; i < 249; ++i)
                {
                    // Position i/250 leaves vertex 248 just short of the end point; the wave
                    // amplitude of 5 shrinks by (249-i)/249 to zero at the far end, and
                    // subtracting real time moves the wave along the beam, with one full cycle
                    // every 42 vertices.
                    points[i] = Vector3.Lerp(points[0], points[249], (float)i / 250.0f);
                    // The cubed sine sideways, combined with a sine of double frequency upward,
                    // traces a figure-eight-like cross-section.
                    points[i] += Mathf.Pow(Mathf.Sin(Mathf.PI * (((float)i) / 21.0f - Time.realtimeSinceStartup)), 3) * right * 5.0f * (249 - i) / 249.0f;
                    points[i] += Mathf.Sin(2 * Mathf.PI * (((float)i) / 21.0f - Time.realtimeSinceStartup)) * up * 5.0f * (249 - i) / 249.0f;
                    laserBeam.SetPosition(i, points[i]);
                }

                laserBeam.SetPosition(249, points[249]);
                break;
            case 1:
                laserBeam.SetVertexCount(250);
                laserBeam.SetPosition(0, points[0]);
                for (int i = 1; i < 249; ++i)
                {
                    points[i] = Vector3.Lerp(points[0], points[249], (float)i / 250.0f);
                    // Sine sideways and cosine upward put each vertex on a circle of radius up to
                    // 5, which gives a spiral.
                    points[i] += Mathf.Sin(Mathf.PI * (((float)i) / 21.0f - Time.realtimeSinceStartup)) * right * 5.0f * (249 - i) / 249.0f;
                    points[i] += Mathf.Cos(Mathf.PI * (((float)i) / 21.0f - Time.realtimeSinceStartup)) * up * 5.0f * (249 - i) / 249.0f;
                    laserBeam.SetPosition(i, points[i]);
                }

                laserBeam.SetPosition(249, points[249]);
                break;
            case 0:
            default:
                // The straight mode needs only the two end points.
                laserBeam.SetVertexCount(2);
                laserBeam.SetPosition(0, points[0]);
                laserBeam.SetPosition(1, points[249]);
                break;
        }

    }
    
	void ReleaseHighlight()
	{
		// The exception is swallowed when nothing is selected or the object has no Renderer.
		try
		{
            selectedObject.GetComponent<Renderer>().material.SetTexture("_LaserDecal", null);
		}
		catch (System.Exception) { }
	}

	void TestCam()
	{
		RaycastHit hit;
		// Casts through the screen centre; a hit on the collider named "BGImage" is treated like
		// no hit at all.
		if (Physics.Raycast(MainController.mainCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height/2)), out hit) && hit.collider.name != "BGImage")
		{
			if (hit.collider.gameObject == selectedObject)
			{
				// With timeToFocus 1.5, frames on the same object add up until they pass 1.5 s,
				// then Tap fires once, and hasTapped holds timePassed at 0 until the gaze moves
				// on.
				if (hasTapped)
				{
					timePassed = 0;
					Debug.DrawLine(MainController.mainCamera.transform.position, hit.point, Color.red);
				}
				else
				{
					timePassed += Time.deltaTime;
					if (timePassed > timeToFocus)
					{
						Debug.DrawLine(MainController.mainCamera.transform.position, hit.point, Color.cyan);
						Tap();
						hasTapped = true;
					}
				}
			}
			else
			{
				// A new target resets the dwell timer, and the old highlight is cleared before the
				// decal moves, so only one object carries it.
				Debug.DrawLine(MainController.mainCamera.transform.position, hit.point, Color.green);
				hasTapped = false;
				timePassed = 0;

				ReleaseHighlight();

				selectedObject = hit.collider.gameObject;
				try
				{
                    selectedObject.GetComponent<Renderer>().material.SetTexture("_LaserDecal", highlightTexture);
				}
				catch (System.Exception) { }
			}
		}
		else
		{
			hasTapped = false;
			timePassed = 0;

			ReleaseHighlight();
			selectedObject = null;
		}
	}
}

}
