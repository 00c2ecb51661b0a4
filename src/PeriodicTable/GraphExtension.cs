/*
 * Pulls the pieces of a pie chart apart, also while in the editor. SetPieces runs on Awake or when
 * init is ticked. It collects children named "Piece" and stores, for each, the flat unit direction
 * from the object's position to the centre of the piece's renderer. Whenever offset changes,
 * ScalePie moves every piece that far along its direction and enlarges it by the same amount,
 * drawing debug lines for a quarter second.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PeriodicTable
{
    [ExecuteInEditMode]
    public class GraphExtension : MonoBehaviour
    {
        //pull the pieces apart
        public float offset;

        private float appliedOffset;
        private List<GameObject> slices;
        private List<Vector3> sliceDirection;
        private List<Vector3> fullScale;

        public bool init;

        public void SetPieces()
        {
            slices = new List<GameObject>();
            sliceDirection = new List<Vector3>();

            for (int i = 0; i < transform.GetChildCount(); i++)
            {
                Transform g = transform.GetChild(i);

                if (g.name == "Piece")
                {
                    slices.Add(g.gameObject);

                    Vector3 pieceCenter = g.GetComponentInChildren<Renderer>().bounds.center;
                    Vector3 mainCenter = transform.position;

                    Vector3 diff = pieceCenter - mainCenter;
                    // Zeroing y before normalizing keeps the pull-out horizontal.
                    diff.y = 0;
                    diff.Normalize();

                    sliceDirection.Add(diff);
                }
            }
        }

        void Awake()
        {
            SetPieces();
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // appliedOffset starts at 0, so an offset of 0 needs no layout, and any change
            // triggers one pass.
            if (appliedOffset != offset) {
                appliedOffset = offset;
                ScalePie();
            }

            if (init) {
                SetPieces();
                init = false;
            }
        }

        void ScalePie() {
            for (int i = 0; i < slices.Count; i ++) {
                slices[i].transform.localPosition = sliceDirection[i] * offset;
                // With offset 0.2 a piece sits 0.2 units out along its direction and is scaled to
                // 1.2.
                slices[i].transform.localScale = Vector3.one * (1 + offset);

                Debug.DrawLine(transform.position, slices[i].transform.position, Color.cyan, 0.25f);
                Debug.DrawLine(transform.position, slices[i].GetComponentInChildren<Renderer>().bounds.center, Color.red, 0.25f);
                if (i != 0) {
                    Debug.DrawLine(slices[i].transform.position, slices[i-1].transform.position, Color.green, 0.25f);
                }
            }
            Debug.DrawLine(slices[0].transform.position, slices[slices.Count-1].transform.position, Color.green, 0.25f);
        }
    }
}
