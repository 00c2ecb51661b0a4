/*
 * Opens the element detail viewer for a tapped element cube, using the cube grid held by
 * CompoundController. A finger tap or a screen-centre tap is ignored while the viewer is open,
 * while an AlignAssistant code prompt shows, or when a ray through the UI camera hits anything.
 * Otherwise CheckElement raycasts the scene, shows the viewer for the hit element and hides the
 * back button. ExitElementsView closes the viewer and starts a half-second cooldown on finger
 * taps.
 */
using UnityEngine;
using System;
namespace PeriodicTable
{
    public class ElementController : MonoBehaviour
    {

        public static ElementController i;
        public GameObject elementOverlay;
        public GameObject backButton;
        public ElementViewMenu viewer;


        /// <summary>
        /// Seconds during which ManualTouch ignores taps. ExitElementsView sets it to 0.5 and
        /// Update counts it down, so the tap that closes the viewer can't reopen it.
        /// LaserPointerTouch doesn't check it.
        /// </summary>
        private float tapTimer;


        public AudioClip selectElementAudio;

        public GameObject helpMenu;

        public GameObject elementSplash;

        void Awake()
        {

            i = this;

        }

        void Start()
        {

        }
        void Update()
        {
            if (tapTimer > 0)
            {
                tapTimer -= Time.deltaTime;
            }
        }

        void ShowHelp()
        {

            helpMenu.SetActive(true);

        }
        void HideHelp()
        {

            helpMenu.SetActive(false);
        }

        void CloseSplash()
        {


            elementSplash.SetActive(false);
        }

        void OnEnable()
        {
            tapTimer = 0;
            viewer.gameObject.SetActive(false);
            backButton.SetActive(true);
            elementOverlay.SetActive(true);
            // Find returns null if the overlay has no child named Legend, and then this line
            // throws.
            elementOverlay.transform.Find("Legend").gameObject.SetActive(false);
            helpMenu.SetActive(false);

            elementSplash.SetActive(true);

            FingerGestures.OnTap += ManualTouch;
            FingerGestures.OnTwoFingerTap += LaserPointerTouch;
        }
        void OnDisable()
        {

            viewer.gameObject.SetActive(false);
            backButton.SetActive(true);
            elementOverlay.SetActive(false);
            FingerGestures.OnTap -= ManualTouch;
            FingerGestures.OnTwoFingerTap -= LaserPointerTouch;


            elementSplash.SetActive(false);
        }

        void CheckElement(Vector3 hitPosition)
        {

            AlignAssistant aa = UnityEngine.Object.FindObjectOfType(typeof(AlignAssistant)) as AlignAssistant;
            if (aa != null && aa.codePrompt != null && aa.codePrompt.activeSelf)
            {
                return;
            }
            RaycastHit hit;
            // The mask covers every layer except CastShadows. CompoundController.i must be set,
            // because the cube array lives there.
            if (Physics.Raycast(MainController.mainCamera.ScreenPointToRay(hitPosition), out hit, Mathf.Infinity, ~(1 << LayerMask.NameToLayer("CastShadows"))))
            {


                GameObject go = hit.collider.gameObject;

                int ind = -1;
                for (int i = 0; i < CompoundController.i.allElementCubes.Length; i++)
                {
                    if (go == CompoundController.i.allElementCubes[i])
                    {
                        ind = i;
                        break;
                    }
                }

                if (ind == -1)
                {
                    go.SendMessage("OnTap", SendMessageOptions.DontRequireReceiver);
                    return;
                }

                // Both copies of an element's cube map to the same element, for example cubes 2
                // and 120 to element 3.
                Element e = MainController.i.allE[ind % 118 + 1];


                viewer.gameObject.SetActive(true);


                NGUITools.PlaySound(selectElementAudio);

                viewer.SetElement(e);
                backButton.SetActive(false);

            }
        }



        void ExitElementsView()
        {

            tapTimer = 0.5f;

            ManualCamera.ResetCamera();
            backButton.SetActive(true);
            viewer.gameObject.SetActive(false);
        }

        void LaserPointerTouch(Vector2 fingerPos)
        {
            if (viewer.gameObject.activeSelf)
            {
                return;
            }
            AlignAssistant aa = UnityEngine.Object.FindObjectOfType(typeof(AlignAssistant)) as AlignAssistant;
            if (aa != null && aa.codePrompt != null && aa.codePrompt.activeSelf)
            {
                return;
            }
            RaycastHit hit;
            if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2)), out hit))
            {
                Debug.Log("EC LP @ " + hit.collider.name);
            }
            else
            {
                CheckElement(new Vector3(Screen.width / 2, Screen.height / 2));
            }
        }
        void ManualTouch(Vector2 fingerPos)
        {
            if (viewer.gameObject.activeSelf)
            {
                return;
            }

            if (tapTimer > 0)
            {
                return;
            }
            AlignAssistant aa = UnityEngine.Object.FindObjectOfType(typeof(AlignAssistant)) as AlignAssistant;
            if (aa != null && aa.codePrompt != null && aa.codePrompt.activeSelf)
            {
                return;
            }

            RaycastHit hit;
            if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit))
            {
                Debug.Log("EC MP @ " + hit.collider.name);
            }
            else
            {
                CheckElement(Input.mousePosition);
            }
        }
    }
}
