/*
 * Each time this object is enabled, puts a randomly chosen message on textLabel.
 */
using UnityEngine;

public class RandomLabelTextOnEnable : MonoBehaviour {

	public UILabel textLabel;
	public string [] messages;

    void OnEnable()
    {
        try
        {
            // An empty array throws here, and the catch leaves the label unchanged.
            textLabel.text = messages[Random.Range(0, messages.Length)];
        }
        catch (System.Exception) { }
    }
}
