// Stand-in for the Soccer Kit's player (Player_Script, an asset-store kit not available here): keeps the powerups it is given.
using UnityEngine;

public class Player_Script : MonoBehaviour
{
    public bool speedPowerup, kickPowerup, ballPowerup, megaBall;

    void SetSpeedPowerup() { speedPowerup = true; }
    void SetKickPowerup() { kickPowerup = true; }
    void SetBallPowerup() { ballPowerup = true; }
    public void MegaBallMe() { megaBall = true; Debug.Log("[kit] mega ball for " + name); }
}
