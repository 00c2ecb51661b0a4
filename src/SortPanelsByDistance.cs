/*
 * Every third frame, reorders panel depths by distance from sortFromObject so the nearest panel
 * draws on top. Depths run from the panel count for the nearest panel down to 1 for the farthest.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SortPanelsByDistance : MonoBehaviour
{
    public UIPanel[] panels;

    int updateCounter = 3;
    public GameObject sortFromObject;

    void Update()
    {
        updateCounter--;
        if (updateCounter <= 0)
        {
            SortPanels();
            updateCounter = 3;
        }
    }


    void SortPanels()
    {


        List<UIPanel> panelList = new List<UIPanel>();

        panelList.AddRange(panels);
        // OrderBy is stable, so the x and y sorts only break ties: the final order is by distance,
        // then y, then x.
        List<UIPanel> panelsSortedX = panelList.OrderBy(go => go.transform.position.x).ToList();
        List<UIPanel> panelsSortedY = panelsSortedX.OrderBy(go => go.transform.position.y).ToList();
        List<UIPanel> panelsSortedZ = panelsSortedY.OrderBy(go => Vector3.Distance(go.transform.position, sortFromObject.transform.position)).ToList();

        for (int i = 0; i < panelsSortedZ.Count; i++)
        {
            // With 4 panels the nearest gets depth 4 and the farthest gets 1.
            panelsSortedZ[i].depth = panelsSortedZ.Count - i;
        }

    }
}
