/*
 * Opens the element viewer for the symbol given to SelectElement. The open is deferred to
 * LateUpdate and happens only once the viewer has stayed open or closed for more than a quarter
 * second. A request that arrives sooner is dropped, not queued.
 */
using UnityEngine;
namespace PeriodicTable
{
    public class GraphController : MonoBehaviour
    {
        public static GraphController i;
        public ElementViewMenu evm;
        public AudioClip selectElementAudio;

        private float windowOpenTime;
        private bool windowOpenStatus;

        void Awake()
        {
            i = this;
        }
        void OnEnable()
        {
            evm.gameObject.SetActive(false);
        }
        void OnDisable()
        {
            if (evm != null)
            {
                evm.gameObject.SetActive(false);
            }
        }


        private string element;
        private bool flagToChange;

        /// <summary>
        /// Example: if the viewer closed this frame, windowOpenTime is 0, so a selection made in
        /// that frame is discarded, since the flag is cleared either way.
        /// </summary>
        void LateUpdate()
        {
            if (windowOpenStatus != evm.gameObject.activeSelf)//window opened or closed
            {
                windowOpenStatus = !windowOpenStatus;
                windowOpenTime = 0;
            }
            else//increment window open timer
            {
                windowOpenTime += Time.deltaTime;

            }

            if (flagToChange)
            {
                flagToChange = false;
                if (windowOpenTime > 0.25f)
                {
                    NGUITools.PlaySound(selectElementAudio);
                    evm.gameObject.SetActive(true);

                    evm.SetElement(Elements.ElementBySymbol(element));
                }

            }



        }

        public void SelectElement(string ele)
        {
            flagToChange = true;
            element = ele;

        }

        public void ExitElementsView()
        {


            evm.gameObject.SetActive(false);
        }


    }
}
