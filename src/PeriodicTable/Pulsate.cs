/*
 * Scales the object between its original scale and maxSize times that, one cycle per real-time
 * second, starting at the midpoint each time it is enabled.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class Pulsate : MonoBehaviour
	{
		Vector3 startSize;
		
		public float maxSize = 1.2f;
		float startTime;
		
		void Awake()
		{
			startSize = transform.localScale;
		}
		
		void OnEnable()
		{
			startTime = Time.realtimeSinceStartup;
		}
		
		void Update()
		{
			float deltaTime = Time.realtimeSinceStartup-startTime;
			
			// value runs from 0 to 1, so with maxSize 1.2 the scale swings from 1.0 to 1.2 times
			// startSize.
			float value = Mathf.Sin(deltaTime*Mathf.PI*2) / 2 + .5f;
			
			
			// Apply the result.
			Vector3 newScale = startSize + startSize * ((maxSize - 1f) * value);
			transform.localScale = newScale;
				
			
		}
	}
}
