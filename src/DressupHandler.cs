/*
 * Keeps the doll's outfit state: the chosen dress, hair, shoe and face, their colours and the
 * dress texture. It applies that state to renderers and saves or loads it under a princess name in
 * PlayerPrefs. Awake sets the static Instance and reads the comma-separated name list. Start
 * records each dress's default "_FaceTex" print and subscribes to finger and pinch gestures.
 * Touches on colliders whose names contain "Picker" sample a colour and pass it to a Set method,
 * which stores it and reapplies materials.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DressupHandler : MonoBehaviour {

	/// <summary>
	/// Exactly one dress is active after SetDressModel; DressIndex indexes this array and also
	/// DefaultDressTexturePrints.
	/// </summary>
	public GameObject[] Dresses;
	public Color activeDressColor;
	public Color activeDress2Color;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one referenced.
    /// </summary>
    public static DressupHandler Instance;

    public PlayController play;
	
    public GameObject Skin;
	public Color activeSkinTone;
	
	public Texture[] faces;
	public int faceIndex = 0;
	
	public GameObject HairPanel;
	public GameObject[] Hairs;
	public Color activeHairColor;
	
	
	public GameObject[] Shoes;
	public Color activeShoeColor;

    /// <summary>
    /// These are -1 until a Set method or LoadData assigns a wrapped index.
    /// </summary>
    public int DressIndex = -1;
    public int HairIndex = -1;
    public int ShoeIndex = -1;

    public List<Texture> DressTextures;
    public int DressTextureIndex;

    /// <summary>
    /// Filled in Start with one texture per dress, in Dresses order; it is used when
    /// DressTexturePrintIndex is 0.
    /// </summary>
    public List<Texture> DefaultDressTexturePrints;
    /// <summary>
    /// Index 0 here selects the current dress's default print instead, so its own entry 0 is never
    /// applied.
    /// </summary>
    public List<Texture> DressTexturePrints;
    public int DressTexturePrintIndex;
        
    /// <summary>
    /// True applies a print with white tints; false applies a DressTextures entry tinted with both
    /// dress colours.
    /// </summary>
    public bool isPrint = true;

    public DressController dressModeObject;

    public List<string> PrincessNames = new List<string>();
    public string lastSavedPrincess = "Princess";

    public GameObject tutorialHand;

    /// <summary>
    /// Comma-joined copy of PrincessNames, kept in step by the save and delete methods.
    /// </summary>
    private string pNameList;
    private void Awake()
    {
        Instance = this;
        pNameList = PlayerPrefs.GetString("PrincessNames");
        lastSavedPrincess = PlayerPrefs.GetString("LastSavedPrincess", "Princess");
        PrincessNames.Clear();
        // Splitting an empty stored string yields one empty item, which is skipped, so a first run
        // starts with an empty list.
        foreach (var item in pNameList.Split(','))
        {
            if (item != string.Empty)
                PrincessNames.Add(item);
        }

        Debug.Log("Loaded: " + pNameList);
    }

	void Start() {
        List<Texture> defaults = new List<Texture>();
        for (int i = 0; i < Dresses.Length; i++) {
            defaults.Add(Dresses[i].GetComponent<Renderer>().material.GetTexture("_FaceTex"));
        }
        DefaultDressTexturePrints.AddRange(defaults);

        // Both events bind to ChangeColor; overload resolution picks the three-argument version
        // for drag and the two-argument version for finger down.
        FingerGestures.OnFingerDragMove += ChangeColor;
        FingerGestures.OnFingerDown += ChangeColor;
		FingerGestures.OnPinchMove += PinchScale;
	}

	void OnDestroy() {
        FingerGestures.OnFingerDragMove -= ChangeColor;
		FingerGestures.OnFingerDown -= ChangeColor;
		FingerGestures.OnPinchMove -= PinchScale;
    }

	/// <summary>
	/// Ignored in the Dress state. Otherwise each delta unit adds 0.01 to the scale, and any result
	/// at or below 2 becomes 2. For example, scale 2 with delta -30 stays at 2, and delta 50 gives
	/// 2.5.
	/// </summary>
	private void PinchScale(Vector2 fingerPos1, Vector2 fingerPos2, float delta) {
        if(UIController.instance.cState == UIController.GameState.Dress) {
            return;
        }
		float val = transform.localScale.x + delta * .01f;
		if (val <= 2.0f) { val = 2.0f; }
		transform.localScale = Vector3.one * val;
	}

    /// <summary>
    /// Finger down carries no delta, so it reuses the drag path with zero.
    /// </summary>
    private void ChangeColor(int fingerIndex, Vector2 fingerPos) {
        ChangeColor(fingerIndex, fingerPos, Vector2.zero);
    }

    private void ChangeColor(int fingerIndex, Vector2 fingerPos, Vector2 delta) {
        RaycastHit hit;
        // A ray is cast through every camera in the scene, so one touch can apply a colour once
        // per camera that hits a picker.
        UnityEngine.Object[] cameras = FindObjectsOfType(typeof(Camera));
        foreach(Camera c in cameras) {
            Ray ray = c.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit)) {
                if (hit.collider.name.Contains("Picker")) {
                    Color newColor;

                    Texture2D tex = hit.collider.gameObject.GetComponent<Renderer>().material.mainTexture as Texture2D;
                    Vector2 texSample;
                    // Only world x and y are used: a hit at x 1.5 in bounds from 1 to 3 samples u
                    // = 0.25.
                    texSample.x = (hit.point.x - hit.collider.bounds.min.x) / hit.collider.bounds.size.x;
                    texSample.y = (hit.point.y - hit.collider.bounds.min.y) / hit.collider.bounds.size.y;
                    Debug.Log(texSample);
                    // GetPixelBilinear needs the picker texture to be readable on the CPU.
                    newColor = tex.GetPixelBilinear(texSample.x, texSample.y);
                    // Alpha is forced to opaque whatever the texture holds.
                    newColor.a = 1.0f;

                    // The exact collider name picks the target; other names that merely contain
                    // "Picker" pick no colour.
                    if (hit.collider.name == "SkinColorPicker") {
                        SetSkinTone(newColor);
                    } else if (hit.collider.name == "ColorPicker") {
                        SetHairColor(newColor);
                    } else if (hit.collider.name == "DressColorPicker") {
                        SetDressColor(newColor);
                    } else if (hit.collider.name == "DressColor2Picker") {
                        SetDress2Color(newColor);
                    } else if (hit.collider.name == "ShoeColorPicker") {
                        SetShoeColor(newColor);
                    }
                }
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Rebuilds the stored list from the remaining names; for example, A,B,C minus B is saved as
    /// "A,C". The per-name colour and index keys are left in PlayerPrefs.
    /// </summary>
    public void DeleteEntry(string PrincessName)
    {
        PrincessNames.Remove(PrincessName);
        if (PrincessNames.Count > 0)
            pNameList = PrincessNames[0];
        else
            pNameList = string.Empty;

        for (int i = 1; i < PrincessNames.Count; ++i)
            pNameList += "," + PrincessNames[i];

        PlayerPrefs.SetString("PrincessNames", pNameList);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Clears only the name list and its stored string.
    /// </summary>
    public void DeleteAll()
    {
        PrincessNames = new List<string>();
        pNameList = string.Empty;
        PlayerPrefs.SetString("PrincessNames", pNameList);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds the name only if it is new, then writes every field under keys prefixed with it, such
    /// as "PrincessDressR", overwriting any earlier save with that name.
    /// </summary>
    public void SaveData(string PrincessName = "Princess")
    {
        if(!PrincessNames.Contains(PrincessName))
        {
            PrincessNames.Add(PrincessName);
            // The first name starts the string; each later name is appended after a comma.
            if (PrincessNames.Count > 1)
                pNameList += "," + PrincessName;
            else
                pNameList = PrincessName;
            PlayerPrefs.SetString("PrincessNames", pNameList);
        }

        PlayerPrefs.SetFloat(PrincessName + "DressR", activeDressColor.r);
        PlayerPrefs.SetFloat(PrincessName + "DressG", activeDressColor.g);
        PlayerPrefs.SetFloat(PrincessName + "DressB", activeDressColor.b);
        PlayerPrefs.SetFloat(PrincessName + "DressA", activeDressColor.a);

        PlayerPrefs.SetFloat(PrincessName + "Dress2R", activeDress2Color.r);
        PlayerPrefs.SetFloat(PrincessName + "Dress2G", activeDress2Color.g);
        PlayerPrefs.SetFloat(PrincessName + "Dress2B", activeDress2Color.b);
        PlayerPrefs.SetFloat(PrincessName + "Dress2A", activeDress2Color.a);

        PlayerPrefs.SetFloat(PrincessName + "SkinR", activeSkinTone.r);
        PlayerPrefs.SetFloat(PrincessName + "SkinG", activeSkinTone.g);
        PlayerPrefs.SetFloat(PrincessName + "SkinB", activeSkinTone.b);
        PlayerPrefs.SetFloat(PrincessName + "SkinA", activeSkinTone.a);

        PlayerPrefs.SetFloat(PrincessName + "HairR", activeHairColor.r);
        PlayerPrefs.SetFloat(PrincessName + "HairG", activeHairColor.g);
        PlayerPrefs.SetFloat(PrincessName + "HairB", activeHairColor.b);
        PlayerPrefs.SetFloat(PrincessName + "HairA", activeHairColor.a);

        PlayerPrefs.SetFloat(PrincessName + "ShoeR", activeShoeColor.r);
        PlayerPrefs.SetFloat(PrincessName + "ShoeG", activeShoeColor.g);
        PlayerPrefs.SetFloat(PrincessName + "ShoeB", activeShoeColor.b);
        PlayerPrefs.SetFloat(PrincessName + "ShoeA", activeShoeColor.a);

        PlayerPrefs.SetInt(PrincessName + "HairIndex", HairIndex);
        PlayerPrefs.SetInt(PrincessName + "DressIndex", DressIndex);

        PlayerPrefs.SetInt(PrincessName + "DressTextureIndex", DressTextureIndex);
        PlayerPrefs.SetInt(PrincessName + "DressTexturePrintIndex", DressTexturePrintIndex);
        
        PlayerPrefs.SetInt(PrincessName + "isPrint", isPrint ? 1 : 0);

        PlayerPrefs.SetInt(PrincessName + "FaceIndex", faceIndex);
        PlayerPrefs.SetInt(PrincessName + "ShoeIndex", ShoeIndex);

        lastSavedPrincess = PrincessName;
        PlayerPrefs.SetString("LastSavedPrincess", PrincessName);
        PlayerPrefs.Save();
	}
    
    /// <summary>
    /// Hands the last saved name to EtceteraBridge's save prompt.
    /// </summary>
    public void SaveDress() {
        EtceteraBridge.AskForNameSave(lastSavedPrincess);
    }

    public void LoadDress() {
        EtceteraBridge.AskForNameLoad(PrincessNames);
    }

	/// <summary>
	/// An unknown name is reported through EtceteraBridge and nothing changes. For a known name,
	/// any missing key falls back to the default given in each call.
	/// </summary>
	public void LoadData(string PrincessName = "Princess") {
        if (!PrincessNames.Contains(PrincessName))
        {
            EtceteraBridge.PrincessDoesNotExist(PrincessName);
            return;
        }

		float dR = PlayerPrefs.GetFloat(PrincessName + "DressR", 1f);
		float dG = PlayerPrefs.GetFloat(PrincessName + "DressG", 1f);
		float dB = PlayerPrefs.GetFloat(PrincessName + "DressB", 1f);
        float dA = PlayerPrefs.GetFloat(PrincessName + "DressA", 1f);
		Color newDressColor = new Color(dR, dG, dB, dA);

        float d2R = PlayerPrefs.GetFloat(PrincessName + "Dress2R", 0f);
        float d2G = PlayerPrefs.GetFloat(PrincessName + "Dress2G", 0f);
        float d2B = PlayerPrefs.GetFloat(PrincessName + "Dress2B", 0f);
        float d2A = PlayerPrefs.GetFloat(PrincessName + "Dress2A", 1f);
        Color newDress2Color = new Color(d2R, d2G, d2B, d2A);
        
        float hR = PlayerPrefs.GetFloat(PrincessName + "HairR", 1f);
		float hG = PlayerPrefs.GetFloat(PrincessName + "HairG", 1f);
		float hB = PlayerPrefs.GetFloat(PrincessName + "HairB", 0f);
        float hA = PlayerPrefs.GetFloat(PrincessName + "HairA", 1f);
		Color newHairColor = new Color(hR, hG, hB, hA);

		float sR = PlayerPrefs.GetFloat(PrincessName + "SkinR", 0.78f);
		float sG = PlayerPrefs.GetFloat(PrincessName + "SkinG", 0.66f);
		float sB = PlayerPrefs.GetFloat(PrincessName + "SkinB", 0.55f);
        float sA = PlayerPrefs.GetFloat(PrincessName + "SkinA", 1f);
		Color newSkinTone = new Color(sR, sG, sB, sA);

		float shR = PlayerPrefs.GetFloat(PrincessName + "ShoeR", 0.15f);
		float shG = PlayerPrefs.GetFloat(PrincessName + "ShoeG", 0.39f);
		float shB = PlayerPrefs.GetFloat(PrincessName + "ShoeB", 0.55f);
        float shA = PlayerPrefs.GetFloat(PrincessName + "ShoeA", 1f);
		Color newShoeColor = new Color(shR, shG, shB, shA);

        DressTextureIndex = PlayerPrefs.GetInt(PrincessName + "DressTextureIndex", 0);
        DressTexturePrintIndex = PlayerPrefs.GetInt(PrincessName + "DressTexturePrintIndex", 0);
        isPrint = PlayerPrefs.GetInt(PrincessName + "isPrint", 1)==1?true:false;

		DressIndex = PlayerPrefs.GetInt(PrincessName + "DressIndex", 0);
		faceIndex = PlayerPrefs.GetInt(PrincessName + "FaceIndex", 0);
		ShoeIndex = PlayerPrefs.GetInt(PrincessName + "ShoeIndex", 0);
		HairIndex = PlayerPrefs.GetInt(PrincessName + "HairIndex", 0);
		
		// Colours are assigned before each Set call, because those calls apply the active colours
		// to the materials.
		activeDressColor = newDressColor;
        activeDress2Color = newDress2Color;
        SetDressModel(DressIndex);

		activeHairColor = newHairColor;
		SetHairModel(HairIndex);

		activeSkinTone = newSkinTone;
		SetFace(faceIndex);
		
		activeShoeColor = newShoeColor;
		// Only recolours Shoes[ShoeIndex]; which shoe object is active is not switched here.
		UpdateShoeColor();

        // Puts the doll back on its anchor after the outfit changes.
        dressModeObject.ResetDoll();
        EtceteraBridge.AlertMessage("Load Success");
	}
	
	public void snappicture(){
		
	}
	
	/// <summary>
	/// Wraps the index in both directions: with 4 dresses, -1 becomes 3 and 5 becomes 1. It then
	/// deactivates every dress and activates only that one.
	/// </summary>
	public void SetDressModel(int index = 0) {
        while (index < 0) index += Dresses.Length;
        index %= Dresses.Length;

        DressIndex = index;
		
		foreach (GameObject item in Dresses) {
			item.active = false;
		}

		Dresses[index].active = true;
		UpdateDressTexture();
	}

    public void SetNextDressModel() {
        SetDressModel(DressIndex + 1);
    }

    public void SetPrevDressModel() {
        SetDressModel(DressIndex - 1);
    }
	
	public void SetDressColor(Color newColor) {
		activeDressColor = newColor;
		UpdateDressTexture();
	}
	
	public void SetDress2Color(Color newColor) {
		activeDress2Color = newColor;
		UpdateDressTexture();
    }

    /// <summary>
    /// Hides the tutorial hand on any dress change, then applies either the print path or the
    /// plain-colour path to the current dress's material.
    /// </summary>
    private void UpdateDressTexture() {
        tutorialHand.SetActive(false);
        Material mat = Dresses[DressIndex].GetComponent<Renderer>().material;
        if (isPrint) {
            if (DressTexturePrintIndex == 0) {
                mat.SetTexture("_FaceTex", DefaultDressTexturePrints[DressIndex]);
            } else {
                mat.SetTexture("_FaceTex", DressTexturePrints[DressTexturePrintIndex]);
            }
            mat.SetColor("_Color", Color.white);
            mat.SetColor("_FaceColor", Color.white);  
        } else {
            mat.SetTexture("_FaceTex", DressTextures[DressTextureIndex]);
            mat.SetColor("_Color", activeDressColor);
            mat.SetColor("_FaceColor", activeDress2Color);    
        }        
    }

    /// <summary>
    /// Wraps the index against the list for the chosen mode. DressTextureIndex ends up equal to the
    /// wrapped index in both modes, and Next and Prev step from it.
    /// </summary>
    public void SetDressTexture(int index = 0, bool _isPrint = false) {
        isPrint = _isPrint;
        if (isPrint) {
            while (index < 0) index += DressTexturePrints.Count;
            index %= DressTexturePrints.Count;
            DressTexturePrintIndex = index; 
        } else {
            while (index < 0) index += DressTextures.Count;
            index %= DressTextures.Count;
            DressTextureIndex = index; 
        }

        DressTextureIndex = index;
        UpdateDressTexture();
    }

    public void SetNextDressTexture() {
        SetDressTexture(DressTextureIndex + 1, isPrint);
    }
    
    public void SetPrevDressTexture() {
        SetDressTexture(DressTextureIndex - 1, isPrint);
    }
	
	public void SetSkinTone(Color newSkinTone) {
		activeSkinTone = newSkinTone;
		UpdateSkin();
	}
	
	/// <summary>
	/// The face is the Skin material's main texture, so the face and skin tone are set together on
	/// one material.
	/// </summary>
	public void UpdateSkin() {
		Skin.GetComponent<Renderer>().material.mainTexture = faces[faceIndex];
		Skin.GetComponent<Renderer>().material.color = activeSkinTone;
	}
	
	/// <summary>
	/// Wraps like the model setters, then reapplies the face and skin tone.
	/// </summary>
	public void SetFace(int index) {
        while (index < 0) index += faces.Length;
        index %= faces.Length;

        faceIndex = index;
		
		UpdateSkin();
	}
	
	public void SetNextFace() {
		SetFace(faceIndex + 1);
	}
	
	public void SetPrevFace() {
		SetFace(faceIndex - 1);
	}
	
	public void SetHairModel(int index = 0) {
        while (index < 0) index += Hairs.Length;
        index %= Hairs.Length;
        HairIndex = index;
		
		foreach (GameObject item in Hairs) {
			item.active = false;
		}
		
		Hairs[index].active = true;
		UpdateHairColor();
	}

    public void SetNextHairModel() {
        SetHairModel(HairIndex + 1);
    }

    public void SetPrevHairModel() {
        SetHairModel(HairIndex - 1);
    }
	
	public void SetHairColor(Color newColor) {
		activeHairColor = newColor;
		UpdateHairColor();
	}
	
	/// <summary>
	/// Tints the active hair, and also every UISprite under HairPanel whose name contains "Sprite
	/// (hair", keeping each sprite's own alpha.
	/// </summary>
	private void UpdateHairColor() {
		Hairs[HairIndex].GetComponent<Renderer>().material.color = activeHairColor;
        foreach (UISprite item in HairPanel.GetComponentsInChildren<UISprite>()) {
            if (!item.name.Contains("Sprite (hair"))
                continue;
            float a = item.color.a;
            Color newC = activeHairColor;
            newC.a = a;
            item.color = newC;
        }

	}
	
	/// <summary>
	/// Wraps the index, shows only that shoe, then recolours it.
	/// </summary>
	public void SetShoeModel(int index = 0) {
        while (index < 0) index += Shoes.Length;
        index %= Shoes.Length;

		ShoeIndex = index;
		
		foreach (GameObject item in Shoes) {
			item.active = false;
		}
		
		Shoes[index].active = true;
		UpdateShoeColor();
	}
	
	public void SetNextShoeModel() {
	}
	
	public void SetPrevShoeModel() {
	}
	
	public void SetShoeColor(Color newColor) {
		activeShoeColor = newColor;
		UpdateShoeColor();
	}
	
	public void UpdateShoeColor() {
        Shoes[ShoeIndex].GetComponent<Renderer>().material.color = activeShoeColor;
	}
	
}
