/*
 * Fills the element detail panel from an Element. It passes the element to AtomBuilder for the
 * atom model, writes the text labels (localizing name, state, category and uses) and swaps any
 * label that reads unknown for localized text. It then builds the appearance display from the
 * element's color and keywords, and copies the symbol texture from the table cube with the
 * matching name. Labels are found by object name in Awake, so renaming a child in the scene leaves
 * its field null. ToggleZoom switches the zoom page on or off and moves the atom model and its
 * particles between two fixed layouts.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace PeriodicTable
{
    public class ElementViewMenu : MonoBehaviour
    {
        UILabel label_ElementName, label_AtomicMass, label_State;
        UILabel label_Category, label_Group, label_Period, label_Block, label_Electron, label_Discovery;
        UILabel label_Density;
        UILabel label_MeltingPoint, label_BoilingPoint;
        UILabel label_Structure;
        GameObject SymbolCube;
        public UILabel label_Tags;
        public UILabel label_Info;


        UILabel label_Uses;


        public Appearances appearance;

        UILabel[] mLabels;


        public GameObject zoomPage;
        public GameObject elementModel;

        void Awake()
        {
            // Info is found by name anywhere among the active scene objects, not under this
            // object. The element name label and SymbolCube come from this object's Data child.
            Transform info = GameObject.Find("Info").transform;
            label_ElementName = transform.Find("Data").Find("1-Name").GetComponent<UILabel>();
            SymbolCube = transform.Find("Data").Find("SymbolCube").gameObject;

            foreach (var item in info.GetComponentsInChildren<UILabel>())
            {
                switch (item.name)
                {
                    case "4-AtomicMass":
                        label_AtomicMass = item;
                        break;
                    case "5-State":
                        label_State = item;
                        break;
                    case "6-Category":
                        label_Category = item;
                        break;
                    case "7-Group":
                        label_Group = item;
                        break;
                    case "8-Period":
                        label_Period = item;
                        break;
                    case "9-Block":
                        label_Block = item;
                        break;
                    case "10-Electron":
                        label_Electron = item;
                        break;
                    case "11-Discovery":
                        label_Discovery = item;
                        break;
                    case "12-Density":
                        label_Density = item;
                        break;
                    case "13-Melting Point":
                        label_MeltingPoint = item;
                        break;
                    case "14-Boiling Point":
                        label_BoilingPoint = item;
                        break;
                    case "15-Structure":
                        label_Structure = item;
                        break;
                    case "16-Uses":
                        label_Uses = item;
                        break;
                    default:
                        break;
                }
            }

            // Holds every label that may show unknown. Entries not found in Awake stay null, which
            // is why SetElement tests each item.
            mLabels = new UILabel[]{
				label_AtomicMass,
				label_State,
				label_Category,
				label_Group,
				label_Period,
				label_Block,
				label_Electron,
				label_Discovery,
				label_Density,
				label_MeltingPoint,
				label_BoilingPoint,
				label_Structure,
				label_Uses
			};
        }

        public void ToggleZoom()
        {
            zoomPage.SetActive(!zoomPage.activeSelf);

            // Scale changes are multiplicative, so each open must be followed by a close to get
            // back to the original size: s becomes 2s on opening and s again on closing.
            if (zoomPage.activeSelf)
            {
                elementModel.transform.localScale *= 2;
                elementModel.transform.localPosition = new Vector3(0, -35, -500);

                foreach (var item in atomBuilder.GetComponentsInChildren<ParticleSystem>())
                {
                    item.transform.localScale*=2;
                    // Clear removes particles that were already emitted, so none linger at the old
                    // size.
                    item.Clear();
                }
            }
            else
            {
                elementModel.transform.localScale *= 1 / 2f;
                elementModel.transform.localPosition = new Vector3(-220, -100, -435);

                foreach (var item in atomBuilder.GetComponentsInChildren<ParticleSystem>())
                {
                    item.transform.localScale *= 1 / 2f;
                    item.Clear();
                }
            }

            // Trails are cleared in both directions so they don't draw a streak from the model's
            // old position to its new one.
            foreach (var item in atomBuilder.GetComponentsInChildren<TrailRenderer>())
            {
                item.Clear();
            }

        }
 

        void Update()
        {
        }

        Color rc
        {
            get
            {
                Color r = Color.white;
                r.r = UnityEngine.Random.Range(0, 1f);
                r.g = UnityEngine.Random.Range(0, 1f);
                r.b = UnityEngine.Random.Range(0, 1f);
                return r;
            }
        }

        int cnt;

		public AtomBuilder atomBuilder;
        public void SetElement(Element element)
        {
            atomBuilder.SetAtomData(element);

            label_ElementName.text = LanguageAssets.GetText(element.name);
            label_AtomicMass.text = element.atomicMass_Str + "\ng/mol";
            label_State.text = LanguageAssets.GetText(element.state);
            label_Category.text = LanguageAssets.GetText(element.metal);
            // Group, period and block are joined with slashes: 1, 2 and s give 1 / 2 / s.
            label_Group.text = string.Empty + element.group + " / " + element.period + " / " + element.block;

            if (element.group == string.Empty)
            {
                // An empty group still leaves the leading separator, so period 6 and block f read
                // -  / 6 / f.
                label_Group.text = "- " + label_Group.text;
            }

            label_Electron.text = element.electronConfig;
            label_Discovery.text = element.discovery;
            label_Density.text = element.density;
            label_MeltingPoint.text = element.meltingPoint;
            label_BoilingPoint.text = element.BoilingPoint;
            if (label_Structure)
                label_Structure.text = element.crystalStructure;
            label_Uses.text = LanguageAssets.GetText(element.name + "_desc");

            foreach (var item in mLabels)
            {
                // The comparison ignores case and surrounding spaces, so " unknown " is also
                // replaced with the localized UNKNOWN text.
                if (item)
                    if (item.text.ToUpper().Trim() == "UNKNOWN")
                        item.text = LanguageAssets.GetText("UNKNOWN");
            }

            // The collider is fitted the same way as on the compound panel: the box spans the
            // text's relative size from the origin rightward and downward. The scroll view is then
            // reset to the new text.
            label_Uses.GetComponent<Collider>().BetterCast<BoxCollider>().center = new Vector3(label_Uses.relativeSize.x * .5f, label_Uses.relativeSize.y * -.5f, 0);
            label_Uses.GetComponent<Collider>().BetterCast<BoxCollider>().size = new Vector3(label_Uses.relativeSize.x, label_Uses.relativeSize.y, 0);
            label_Uses.transform.parent.GetComponent<UIScrollView>().ResetPosition();

            // aColorHex must start with six hex digits, read as red, green and blue pairs. Each
            // 0–255 value is divided by 255, so FF8000 gives (1, 0.502, 0). A shorter string makes
            // Substring throw.
            int r = int.Parse(element.aColorHex.Substring(0, 2), NumberStyles.HexNumber);
            int g = int.Parse(element.aColorHex.Substring(2, 2), NumberStyles.HexNumber);
            int b = int.Parse(element.aColorHex.Substring(4, 2), NumberStyles.HexNumber);
            Color color = new Color(1f * r / 255, 1f * g / 255, 1f * b / 255);
            bool isShiny = element.aItem.Contains("shiny");
            // The keyword checks are independent, so an aItem that names several forms shows each
            // of them. shiny only changes the forms that accept it.
            if (element.aItem.Contains("rock"))
                appearance.ShowRock(color, isShiny);
            if (element.aItem.Contains("gas"))
                appearance.ShowGas(color);
            if (element.aItem.Contains("chunk"))
                appearance.ShowChunk(color, isShiny);
            if (element.aItem.Contains("sand"))
                appearance.ShowSand(color, isShiny);
            if (element.aItem.Contains("pieces") || element.aItem.Contains("gravel"))
                appearance.ShowPieces(color, isShiny);
            if (element.aItem.Contains("forest"))
                appearance.ShowForest(color, isShiny);
            if (element.aItem.Contains("liquid"))
                appearance.ShowLiquid(color);

            // Gold gets an extra appearance call on top of any keyword displays.
            if (element.symbol == "Au")
                appearance.ShowGold();

            // The cube must be an active scene object named exactly in the pattern 26 - Fe - Iron.
            // GameObject.Find skips inactive objects, and a missing cube makes the texture copy
            // throw.
            string cubeName = element.number + " - " + element.symbol + " - " + element.name;
            GameObject elementCube = GameObject.Find(cubeName);
            
            SymbolCube.GetComponent<Renderer>().material.mainTexture = elementCube.GetComponent<Renderer>().material.mainTexture;
        }
    }
}
