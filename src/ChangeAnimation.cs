using UnityEngine;

public class ChangeAnimation : MonoBehaviour {

	public string Anim1;
	public string Anim2;
	public Animation mAnim;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Public entry points that play Anim1 or Anim2 on mAnim.
	/// </summary>
	public void CycleAnim1()
	{
		mAnim.Play(Anim1);
	}
	public void CycleAnim2()
	{
		mAnim.Play(Anim2);
	}
}
