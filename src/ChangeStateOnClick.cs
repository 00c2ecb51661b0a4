/*
 * On click, sets the shared UIController's current state to the configured newState.
 */
using UnityEngine;

public class ChangeStateOnClick : MonoBehaviour
{
    public UIController.GameState newState;

    void OnClick()
    {
        UIController.instance.cState = newState;
    }
}
