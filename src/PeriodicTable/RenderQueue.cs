/*
 * Sets the render queue of this object's renderer material, or of all renderers under it when
 * children is set, to rendQ on Awake and again whenever rendQ changes.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class RenderQueue : MonoBehaviour
	{
		public int rendQ;
		public bool children = true;
		/// <summary>
		/// Holds the last queue applied, so Update does nothing until rendQ is changed.
		/// </summary>
		int rend = -1;
		
		void Awake()
		{
			if(children) {
				foreach(Renderer r in GetComponentsInChildren<Renderer>()) {
					r.material.renderQueue = rend = rendQ;
				}
			} else {
				GetComponent<Renderer>().material.renderQueue = rend = rendQ;
			}
		}
		
		void Update()
		{
			if(rend != rendQ) {
				if(children) {
					foreach(Renderer r in GetComponentsInChildren<Renderer>()) {
						r.material.renderQueue = rend = rendQ;
					}
				} else {
					GetComponent<Renderer>().material.renderQueue = rend = rendQ;
				}
			}
		}
	}
}
