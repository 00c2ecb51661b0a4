/*
 * Calls Reset on the assigned ElementLegend when this object is clicked.
 */
using UnityEngine;

namespace PeriodicTable
{
	public class LegendResetButton : MonoBehaviour
	{
		public ElementLegend legend;
		
		void OnClick()
		{
			legend.Reset();
		}
	}
}
