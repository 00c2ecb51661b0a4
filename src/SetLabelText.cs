/*
 * Replaces targetLabel's text with stringA or stringB, depending on which public method is called.
 */
using UnityEngine;

public class SetLabelText : MonoBehaviour {
    public UILabel targetLabel;
    public string stringA, stringB;

    public void SetTextA() {
        targetLabel.text = stringA;

    }
    public void SetTextB()
    {
        targetLabel.text = stringB;

    }

}
