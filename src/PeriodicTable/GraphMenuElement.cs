/*
 * Holds an element string for a graph menu entry.
 */
using UnityEngine;




namespace PeriodicTable
{
public class GraphMenuElement : MonoBehaviour

{
	public string element;
	
	void OnClick()
	{

	}

}

}
