/*
 * Resets the assigned legend whenever this component or its object is disabled.
 */
using UnityEngine;




namespace PeriodicTable
{
public class LegendChecker : MonoBehaviour

{



	public ElementLegend legend;



	void OnDisable()

	{

		legend.Reset();

	}

}

}
