using UnityEngine;

public class ChangeDrawDepth : MonoBehaviour {

    public int depth = 2015;
    // Use this for initialization
	void Start () 
    {
        Renderer rend = GetComponentInChildren<Renderer>();
        rend.material.renderQueue = depth;
	}
    /// <summary>
    /// Reapplies the render queue on every enable, not only on the first start.
    /// </summary>
    void OnEnable()
    {
        Start();
    }
	// Update is called once per frame
    void Update()
    {
	    
    }
}
