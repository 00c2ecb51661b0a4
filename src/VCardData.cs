/*
 * Holds one card's name, fun fact, audio clips and video name for VCardController.
 */
using UnityEngine;


public class VCardData : MonoBehaviour {

    public string text_Name;

    public AudioClip audio_name;

    public string text_funFact;

    public AudioClip audio_funFact;

    public string videoName;
}
