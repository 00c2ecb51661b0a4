/*
 * Lays out this object's children on a circle or helix in the editor. Ticking makeCircle in the
 * Inspector runs the layout once on the next Update and then unticks it. Children are sorted by
 * name and spaced evenly around turns of radius girth while rising through height. They can then
 * be rotated to face the center or the child before them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace PeriodicTable
{
    [ExecuteInEditMode()]
    public class MakeCircle : MonoBehaviour
    {
        public bool makeCircle;

        public enum PointStyle
        {
            None,
            Center,
            Previous
        }

        public float girth = 5;
        public float height = 5;
        public float loops = 1;

        public PointStyle mPoint;

        void Start()
        {

        }

        void Update()
        {
            if (makeCircle)
            {
                DOMATH();
                makeCircle = false;
            }
        }

        void DOMATH()
        {
            // At least two children are needed; with fewer, only a warning is logged.
            if (transform.childCount == 0)
            {
                Debug.LogWarning("No Childrens :(");
                return;
            }
            else if (transform.childCount == 1)
            {
                Debug.LogWarning("One Childrens. :(");
                return;
            }

            List<Transform> childs = new List<Transform>();

            for (int i = 0; i < transform.childCount; i++)
            {
                childs.Add(transform.GetChild(i));
            }

            childs.Sort(delegate(Transform x, Transform y)
            {
                return x.name.CompareTo(y.name);
            });

            for (int i = 0; i < childs.Count; i++)
            {
                // Each child gets the fraction i/n of the path. With 4 children, girth 5, height 5
                // and loops 1, child 1 at 0.25 lands at x 5, z 0, y -1.25. The last child stops at
                // (n-1)/n, so with one loop it never overlaps the first.
                float normal = (float)i / childs.Count;
                float scale = 1;
                Debug.Log(scale);
                float x = scale * girth * Mathf.Sin(2f * Mathf.PI * normal * loops);
                float z = scale * girth * Mathf.Cos(2f * Mathf.PI * normal * loops);
                float y = height * (normal - 0.5f);
                Vector3 newPos = new Vector3(x, y, z);

                childs[i].localPosition = newPos;
            }

            // Rotation runs only after every child is placed, so Previous aims at the neighbor's
            // final position. The first child wraps around to face the last, and None leaves
            // rotations unchanged.
            for (int i = 0; i < childs.Count; i++)
            {
                switch (mPoint)
                {
                    case PointStyle.Center:
                        childs[i].LookAt(this.transform);
                        break;
                    case PointStyle.Previous:
                        int index = i - 1;
                        if (index < 0)
                        {
                            index = childs.Count - 1;
                        }
                        childs[i].LookAt(childs[index]);
                        break;
                }
            }
        }
    }
}
