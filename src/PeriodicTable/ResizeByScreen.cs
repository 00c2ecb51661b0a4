/*
 * Sizes an object from the screen size in UIRoot units minus a padding, on enable and every frame,
 * also in the editor. A UIWidget without a UIPanel gets its width and height set, a clipped
 * UIPanel gets its clip size, and any other object gets its local scale, with height written to Z.
 * setHeightToWidth switches scaleHeight off, and a widget switches off the scale-only options.
 */
using UnityEngine;

namespace PeriodicTable
{
	[ExecuteInEditMode]
	public class ResizeByScreen : MonoBehaviour
	{
		public bool scaleWidth;
		public int widthPadding;
		public bool scaleHeight;
		public int heightPadding;
		public bool zOne;
		public float percentWidth = 1.0f;
		public float percentHeight = 1.0f;
		public bool setHeightToWidth;
		float scaleFactor;
		UIWidget widget;
		UIPanel panel;
		public bool yIsZ;
		
		/// <summary>
		/// Shared by all instances and found in the first OnEnable, which runs before any Update
		/// reads it.
		/// </summary>
		static UIRoot uiRoot;
		
		void Awake()
		{
			widget = GetComponent<UIWidget>();
			panel = GetComponent<UIPanel>();
		}
		
		void OnEnable()
		{
			widget = GetComponent<UIWidget>();
			panel = GetComponent<UIPanel>();
			
			if(uiRoot == null) {
				uiRoot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
			}
			
			if(widget != null && panel == null) {
				CheckSizeWidget();
			} else if(panel != null) {
				CheckSizePanel();
			} else {
				CheckSize();
			}
		}
		
		void Update()
		{
			if(widget != null && panel == null) {
				CheckSizeWidget();
			} else if(panel != null) {
				CheckSizePanel();
			} else {
				CheckSize();
			}
			
			if(setHeightToWidth) {
				scaleHeight = false;
			}
			
			if(widget) {
				setHeightToWidth = zOne = yIsZ = false;
			}
		}
		
		void CheckSize()
		{
			// With activeHeight 720 on a 1080-pixel-high screen this is 0.667, so a 1920-wide
			// screen with percentWidth 1 and widthPadding 40 targets a width of 1240.
			scaleFactor = uiRoot.activeHeight/(float)Screen.height;
			
			if(scaleWidth) {
				if(transform.localScale.x != Screen.width * scaleFactor * percentWidth - widthPadding) {
					ResizeMe();
					return;
				}
			}
			
			if(scaleHeight) {
				if(transform.localScale.z != Screen.height * scaleFactor * percentHeight - heightPadding) {
					ResizeMe();
					return;
				}
			}
		}
		
		void ResizeMe()
		{
			Vector3 lc = transform.localScale;
			
			if(scaleWidth) {
				lc.x = (Screen.width * scaleFactor * percentWidth - widthPadding);
			}
			
			if(scaleHeight) {
				lc.z = (Screen.height * scaleFactor * percentHeight - heightPadding);
				// Height goes into Z; yIsZ copies it to Y and zOne then sets Z to 1, leaving the
				// height on Y.
				if(yIsZ) {
					lc.y = lc.z;
				}
				if(zOne) {
					lc.z = 1;
				}
			} else if(setHeightToWidth) {
				lc.z = (Screen.width * scaleFactor * percentWidth - widthPadding);
				if(yIsZ) {
					lc.y = lc.z;
				}
				if(zOne) {
					lc.z = 1;
				}
			}
			
			
			transform.localScale = lc;
		}
		
		
		
		void CheckSizeWidget()
		{
			scaleFactor = uiRoot.activeHeight/(float)Screen.height;
			
			
			if(scaleWidth) {
				if(widget.width != Screen.width * scaleFactor * percentWidth - widthPadding) {
					ResizeMeWidget();
				}
			}
			
			if(scaleHeight) {
				if(widget.height != Screen.height * scaleFactor * percentHeight - heightPadding) {
					ResizeMeWidget();
					return;
				}
			}
		}
		
		void ResizeMeWidget()
		{
			if(scaleWidth) {
				// The cast drops the fraction, e.g. 1239.6 becomes 1239.
				widget.width = (int)(Screen.width * scaleFactor * percentWidth - widthPadding);
			}
			
			if(scaleHeight) {
				widget.height = (int)(Screen.height * scaleFactor * percentHeight - heightPadding);
			}
		}
		
		
		void CheckSizePanel()
		{
			float s = uiRoot.activeHeight/(float)Screen.height;
			scaleFactor = s;
			
			// Only clipped panels change; the z and w of clipRange hold the clip size, while x and
			// y, the centre, stay as they are.
			if(panel.clipping != UIDrawCall.Clipping.None) {
				Vector4 cr = panel.clipRange;
				if(scaleWidth) {
					cr.z = (Screen.width * s * percentWidth - widthPadding);
				}
				
				if(scaleHeight) {
					cr.w = (Screen.height * s * percentHeight - heightPadding);
				}
				
				panel.clipRange = cr;
			}
				
		}
	}
}
