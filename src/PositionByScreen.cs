/*
 * Places this transform's local x and y at a fraction of the screen size, converted into UIRoot
 * units, plus an offset. CheckPosition computes the scale and calls RePosition when either axis is
 * off target, and RePosition writes only the axes whose set flags are on.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PositionByScreen : MonoBehaviour {

	public bool setX;
    public float positionByX;
    public int offsetX;

	public bool setY;
	public float positionByY;
	public int offsetY;

	[HideInInspector]
	public bool keepUpdating;
	public bool updateOnce;

	private UIRoot uiRoot = null;

	private float scaleFactor;

	// Use this for initialization
	void Start () {	}

    void OnEnable()
    {
        CheckPosition();
    }

	// Update is called once per frame
	void Update () {
		// In play mode with updateOnce set, only OnEnable positions the object; in the editor it
		// repositions every frame.
		if(updateOnce == false || Application.isPlaying == false)
		{
			CheckPosition();	
		}
	}

	public void CheckPosition()
	{
		if(uiRoot == null)
		{
			uiRoot = FindObjectOfType (typeof(UIRoot)) as UIRoot; 	
		}
		
		// Pixels become UI units here: an activeHeight of 1536 on a 768 pixel high screen gives 2,
		// so positionByX 0.5 on a 1024 wide screen targets x = 1024 + offsetX.
		float scaleFactor = (float) uiRoot.activeHeight / Screen.height;
        // RePosition reads this stored field, so it depends on CheckPosition having run first.
        this.scaleFactor = scaleFactor;


        if (transform.localPosition.x != Screen.width * positionByX * scaleFactor + offsetX)
        {
            RePosition();
            return;
        }
        if (transform.localPosition.y != Screen.height * positionByY * scaleFactor + offsetY)
        {
            RePosition();
        }
	}

	void RePosition()
	{
        Vector3 currentPos = transform.localPosition;
		if(setX)
        currentPos.x = Screen.width * positionByX * scaleFactor + offsetX;
		if(setY)
        currentPos.y = Screen.height * positionByY * scaleFactor + offsetY;
        transform.localPosition = currentPos;
	}
}
