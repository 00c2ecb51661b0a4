/*
 * Keeps the object's local position at a fraction of the screen size in UIRoot units, plus an
 * offset, on the axes flagged by setX and setY. It checks on enable and every frame, also in the
 * editor, and rewrites the position only when it differs. GetX lets other scripts read the target
 * X.
 */
using UnityEngine;

namespace PeriodicTable
{
	[ExecuteInEditMode]
	public class PositionByScreen : MonoBehaviour
	{
		public bool setX;
		public float positionByX;
		public int offsetX;
		public bool setY;
		public float positionByY;
		public int offsetY;
		public bool keepUpdating;
		UIRoot uiRoot;
		float scaleFactor;

		// Use this for initialization
		void Start()
		{
		
		}
		
		void OnEnable()
		{
			
			CheckPosition();
		}
		
		// Update is called once per frame
		void Update()
		{
			CheckPosition();
		}
		
		void CheckPosition()
		{
			if(uiRoot == null) {
				uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
			}
			
			// With activeHeight 720 on a 1080-pixel-high screen this is 0.667, so positionByX 0.5
			// on a 1920-wide screen gives x = 640 + offsetX.
			scaleFactor = uiRoot.activeHeight/(float)Screen.height;
			
			if(transform.localPosition.x != Screen.width * positionByX * scaleFactor + offsetX) {
				RePosition();
				return;
			}
			
			if(transform.localPosition.y != Screen.height * positionByY * scaleFactor + offsetY) {
				RePosition();
				return;
			} 
		}
		
		void RePosition()
		{
			Vector3 v = transform.localPosition;
			
			if(setX) {
				v.x = (Screen.width * positionByX * scaleFactor + offsetX);
			}
			
			if(setY) {
				v.y = (Screen.height * positionByY * scaleFactor + offsetY);
			}
			
			transform.localPosition = v;
		}
		
		public float GetX()
		{
			// Looks up UIRoot afresh, so the value is right even before this component has run
			// CheckPosition.
			uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
			scaleFactor = uiRoot.activeHeight/(float)Screen.height;
			return (Screen.width * positionByX * scaleFactor + offsetX);
		}
	}
}
