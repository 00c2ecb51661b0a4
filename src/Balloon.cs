using System;
using UnityEngine;
//For the Unicorn app, used on the balloon objects in each instance of the prefab
public class Balloon : MonoBehaviour
{
    public GameObject popParticles;

    public AudioClip[] popSounds;
    public float timeTillDestroy = 1.0f;

    // Use this for initialization
    void Start()
    {
        //Random colors to add some visual joi de vivre
        switch(UnityEngine.Random.Range(0,6))
        {
            // Int Random.Range excludes the upper bound, so 0 to 5 each pick one of these six
            // colors, the same palette as ChangeDiscoFloorColors.
            case 0:
                gameObject.GetComponent<Renderer>().material.color = new Color32(82, 13, 13, 255);
                break;
            case 1:
                gameObject.GetComponent<Renderer>().material.color = new Color32(13, 82, 73, 255);
                break;
            case 2:
                gameObject.GetComponent<Renderer>().material.color = new Color32(34, 82, 13, 255);
                break;
            case 3:
                gameObject.GetComponent<Renderer>().material.color = new Color32(82, 67, 13, 255);
                break;
            case 4:
                gameObject.GetComponent<Renderer>().material.color = new Color32(57, 13, 82, 255);
                break;
            case 5:
                gameObject.GetComponent<Renderer>().material.color = new Color32(13, 24, 82, 255);
                break;
        }
    }

    //Because we have a ton of these things extortionately flinging themselves around, it's only
    //fair that they get popped often. They can be destroyed by being hit with the "goody bag" trigger box that's in
    //each unicorn's hand. I know it's a little tedious, but hey - it's a little unicorn app.
    void OnCollisionEnter(Collision _col)
    {
        // The renderer check keeps a balloon that is already popped, hidden but not yet destroyed,
        // from popping a second time.
        if (_col.collider.name == "BalloonHit" && GetComponent<Renderer>().enabled)
        {
            PopBalloon();
        }
    }

    //Destroy after a short time
    void PopBalloon()
    {
        // Hiding the renderer marks the balloon as popped while the sound and particles play; the
        // object lives on for timeTillDestroy seconds.
        GetComponent<Renderer>().enabled = false;
        // Int Range excludes the upper bound, so every clip can be picked; popSounds must not be
        // empty.
        GetComponent<AudioSource>().clip = popSounds[UnityEngine.Random.Range(0,popSounds.Length)];
        GetComponent<AudioSource>().Play();
        var cachedParticles = Instantiate(popParticles, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
        // Parented so the particles are destroyed together with the balloon.
        cachedParticles.transform.parent = gameObject.transform;
        Destroy(this.gameObject,timeTillDestroy);
    }
}
