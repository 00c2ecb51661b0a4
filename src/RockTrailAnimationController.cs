/*
 * On each enable, hides every child rock and then reveals them one at a time, 0.25 seconds apart,
 * in name order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RockTrailAnimationController : MonoBehaviour
{
    List<GameObject> myRocks;
    bool init;
    public GameObject leftTapMe, rightTapMe;
    public bool enableLeftTapMe = true;
    void OnEnable()
    {
        if (!init)
        {
            myRocks = new List<GameObject>();
            foreach (Transform t in transform)
            {
                myRocks.Add(t.gameObject);
            }
            // The default string order is not numeric, so "Rock10" sorts before "Rock2".
            myRocks = myRocks.OrderBy(go => go.name).ToList();
        }

        foreach (GameObject go in myRocks)
        {
            go.SetActive(false);
        }

        StartCoroutine("RocksFallEveryoneDies");
    }

    IEnumerator RocksFallEveryoneDies()
    {
        // One frame passes before the first rock appears.
        yield return null;
        for (int i = 0; i < myRocks.Count; i++)
        {
            myRocks[i].SetActive(true);
            yield return new WaitForSeconds(0.25f);

        }
    }
}
