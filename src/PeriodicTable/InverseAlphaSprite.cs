/*
 * Each LateUpdate sets this widget's alpha to one minus widgetTarget's alpha, so one fades in as
 * the other fades out; target fills in for an unassigned widgetTarget.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class InverseAlphaSprite : MonoBehaviour
	{
		[HideInInspector]
		public UISprite target;
		
		public UIWidget widgetTarget;
		UIWidget me;
		
		void Start()
		{
			me = GetComponent<UIWidget>();
			if(me == null) {
				enabled = false;
			}
			
			if(widgetTarget == null && target != null) {
				widgetTarget = target;
			}
			
		}
		
		
		void LateUpdate()
		{
			me.alpha = 1f - widgetTarget.alpha;
		}
	}
}
