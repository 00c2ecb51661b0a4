// Stand-in for the Soccer Kit's match state (InGameState_Script, an asset-store kit not available here): a plain match, no AI.
using UnityEngine;

/// The match: goals the ball is put in (the player's `hit Ball Goal_Home` counts for home), a powerup
/// every nextPowerupTimer seconds, and at the final whistle the result goes to the game's controller.
public class InGameState_Script : MonoBehaviour
{
    public static InGameState_Script instance;
    public Sphere sphere;
    public GameObject[] players;
    public GameObject goalHome, goalAway;
    public GameObject powerupPrefab;
    public float nextPowerupTimer = 10f;
    public float timeToEnd = 120f;
    public int scoreHome, scoreAway;
    public MonoBehaviour gameController;
    public string gameOverFunction = "SinglePlayerGameOver";
    bool over;

    void Awake() { instance = this; }

    void Update()
    {
        if (over) return;
        nextPowerupTimer -= Time.deltaTime;
        if (nextPowerupTimer <= 0)
        {
            Instantiate(powerupPrefab, new Vector3(Random.Range(-30f, 30f), 0, Random.Range(-20f, 20f)), Quaternion.identity);
            nextPowerupTimer = 10f;
        }
        timeToEnd -= Time.deltaTime;
        if (timeToEnd > 0) return;
        over = true;
        Debug.Log("[kit] final whistle " + scoreHome + ":" + scoreAway);
        gameController.GetType().GetMethod(gameOverFunction).Invoke(gameController, new object[] { scoreHome, scoreAway });
    }

    /// The ball went into a goal: the score counts and the ball goes back to the centre spot.
    public void Goal(GameObject goal)
    {
        if (goal == goalHome) scoreHome++;
        else if (goal == goalAway) scoreAway++;
        else return;
        Debug.Log("[kit] goal " + scoreHome + ":" + scoreAway);
        sphere.owner = null;
        sphere.transform.localPosition = Vector3.zero;
    }
}
