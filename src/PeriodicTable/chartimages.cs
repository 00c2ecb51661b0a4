/*
 * Editor context-menu tool that moves every existing child of matElements under a new child named
 * english. It then instantiates, under matElements, a copy of each chartElements child whose name
 * matches one of them, taking the matched object's position, rotation and local scale.
 */
using UnityEngine;
using System.Collections.Generic;
 
namespace PeriodicTable
{
	public class chartimages : MonoBehaviour
	{
		public Transform chartElements;
		public Transform matElements;
		
		[ContextMenu("Execute")]
		void Execute()
		 {
			// Children go into lists first because reparenting them while iterating matElements
			// would change the hierarchy being walked.
			List<Transform> aList = new List<Transform>();
			List<Transform> bList = new List<Transform>();
			foreach(Transform t in chartElements) {
				aList.Add(t);
			}
			
			foreach(Transform t in matElements) {
				bList.Add(t);
			}
			
			GameObject g = new GameObject("english");
			g.transform.parent = matElements;
			g.transform.localRotation = Quaternion.identity;
			g.transform.localPosition = Vector3.zero;
			g.transform.localScale = Vector3.one;
			foreach(Transform t in bList) {
				t.parent = g.transform;
			}
			
			foreach(Transform a in aList) {
				foreach(Transform b in bList) {
					if(a.name == b.name) {
						GameObject go = Instantiate(a.gameObject);
						go.transform.parent = matElements;
						go.transform.position = b.position;
						go.transform.rotation = b.rotation;
						go.transform.localScale = b.localScale;
						go.name = a.name;
					}
				}
			}
		}
	}
}
