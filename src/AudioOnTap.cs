using UnityEngine;

//For the Unicorn app, used on the placard
public class AudioOnTap : MonoBehaviour 
{
  
    public AudioClip soundOnTap;
    void OnTap()
    {
        NGUITools.PlaySound(soundOnTap);
    }
}
