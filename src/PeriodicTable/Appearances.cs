/*
 * Shows a rotating preview of a substance's physical form. Every Show method first calls HideAll,
 * which deactivates all forms and resets rotation, and then activates one form tinted with the
 * given colour. Solid forms get a random material from either the shiny or the normal pool. The
 * preview spins steadily about its local up axis. Drags also rotate it when the drag starts on the
 * left half of the screen or while the zoom page is open. For such a drag, move and end handlers
 * are subscribed at drag begin and removed at drag end, and OnDisable removes every handler.
 */
using UnityEngine;

namespace PeriodicTable {
	public class Appearances : MonoBehaviour {

		public GameObject obj_Gas;
		public GameObject obj_Liquid;
		public GameObject[] obj_Solid_Rock; //Small piece of rock
		public GameObject obj_Solid_Crystal; //Gold
		public GameObject obj_Solid_Gravel;
		public GameObject obj_Solid_Sand;
		public GameObject obj_Solid_Chunk; //Coal
		public GameObject obj_Solid_Forest;
		public GameObject obj_Solid_Pieces;

		public Material[] rockShiny;
		public Material[] rockNormal;

		void HideAll () {
			// Resetting rotation here makes each newly shown form start upright, whatever spins or
			// drags came before.
			transform.localRotation = Quaternion.identity;
			obj_Solid_Pieces.SetActive(false);
			obj_Gas.SetActive(false);
			obj_Liquid.SetActive(false);
			obj_Solid_Crystal.SetActive(false);
			obj_Solid_Chunk.SetActive(false);
			obj_Solid_Forest.SetActive(false);
			obj_Solid_Gravel.SetActive(false);
			obj_Solid_Sand.SetActive(false);
			
			// Rock slots may be empty, so null entries are skipped.
			foreach (GameObject gen in obj_Solid_Rock) {
				if (gen != null) {
					gen.SetActive(false);
				}
			}
		}

		void ApplyMaterial(Renderer rend, bool isShiny) {
			//Yaay! no materials
		}

		public float tiltVal = 15;
		void Update() {
			// Spins 90 degrees per second about the local up axis.
			transform.Rotate(Vector3.up, 90 * Time.deltaTime, Space.Self);
		}

		void OnEnable() {
			FingerGestures.OnDragBegin += HandleFingerGesturesOnDragBegin;
		}

		void HandleFingerGesturesOnDragBegin (Vector2 fingerPos, Vector2 startPos) {
			// Only drags that begin on the left half of the screen, or any drag while the zoom
			// page is open, rotate the preview. Other drags leave the move and end events
			// unsubscribed.
			if (fingerPos.x < (Screen.width/2) || FindObjectOfType<ElementViewMenu>().zoomPage.activeSelf) {
				FingerGestures.OnDragMove += HandleFingerGesturesOnDragMove;
				FingerGestures.OnDragEnd += HandleFingerGesturesOnDragEnd;
			}
		}

		void HandleFingerGesturesOnDragEnd (Vector2 fingerPos) {
			// Unsubscribing here limits the move handler to the drag that subscribed it.
			FingerGestures.OnDragMove -= HandleFingerGesturesOnDragMove;
			FingerGestures.OnDragEnd -= HandleFingerGesturesOnDragEnd;
		}

		void HandleFingerGesturesOnDragMove (Vector2 fingerPos, Vector2 delta) {
			// Horizontal motion always turns the preview about the up axis, scaled by 0.01. Tilt
			// about the right axis is added only when vertical motion dominates. A delta of (10,
			// 30) both turns and tilts the preview, while (30, 10) only turns it.
			transform.RotateAround(Vector3.up, -delta.x * 0.01f);
			if (Mathf.Abs(delta.y) > Mathf.Abs (delta.x)) {
				transform.RotateAround(Vector3.right, delta.y * 0.01f);
			}
		}

		void OnDisable() {
			// All three handlers are removed, so a drag still in progress when the object is
			// disabled leaves no subscription behind.
			FingerGestures.OnDragMove -= HandleFingerGesturesOnDragMove;
			FingerGestures.OnDragBegin -= HandleFingerGesturesOnDragBegin;	
			FingerGestures.OnDragEnd -= HandleFingerGesturesOnDragEnd;	
		}

		public void ShowGold() {
			HideAll();
			obj_Solid_Crystal.SetActive(true);
		}

		public void ShowGas(Color color) {
			HideAll();
			obj_Gas.SetActive(true);
			obj_Gas.GetComponent<ParticleSystem>().startColor = color;
			// Stop, Clear and Play make particles already emitted in the old colour disappear
			// before new ones appear in the new colour.
			obj_Gas.GetComponent<ParticleSystem>().Stop();
			obj_Gas.GetComponent<ParticleSystem>().Clear();
			obj_Gas.GetComponent<ParticleSystem>().Play();
		}

		public void ShowChunk(Color color, bool isShiny = false) {
			// A chunk is drawn with the same random-rock path.
			ShowRock(color, isShiny);
		}

		public void ShowRock(Color color, bool isShiny = false) {
			HideAll();
			// The integer Range excludes its upper bound, so every index is valid for the array.
			int pickedRock = Random.Range(0, obj_Solid_Rock.Length);
			obj_Solid_Rock[pickedRock].SetActive(true);
			Renderer rend = obj_Solid_Rock[pickedRock].GetComponentInChildren<Renderer>();

			if (isShiny) {
				// Assigning a material replaces the renderer's material. Setting its colour
				// afterwards tints that renderer's own instance.
				rend.material = rockShiny[Random.Range(0, rockShiny.Length)];
			}
			else {
				rend.material = rockNormal[Random.Range(0, rockNormal.Length)];
			}
			if (rend != null) {
				rend.material.color = color;
			}
		}

		public void ShowPieces(Color color, bool isShiny=false) {
			HideAll();
			obj_Solid_Pieces.SetActive(true);
			// A random spin around the pieces' up axis varies how the same pieces look between
			// calls.
			obj_Solid_Pieces.transform.RotateAround(obj_Solid_Pieces.transform.up, Random.Range(0, 360));

			// Each child renderer draws its own material independently, so pieces can mix
			// different materials from the same pool.
			foreach (Renderer gen in obj_Solid_Pieces.GetComponentsInChildren<Renderer>()) {	
				if (isShiny) {
					gen.material = rockShiny[Random.Range(0, rockShiny.Length)];
				}
				else {
					gen.material = rockNormal[Random.Range(0, rockNormal.Length)];
				}
				gen.material.color = color;
			}
		}

		public void ShowSand(Color color, bool isShiny=false) {
			HideAll();
			obj_Solid_Sand.SetActive(true);
			Renderer rend = obj_Solid_Sand.GetComponentInChildren<Renderer>();
			if (isShiny) {
				rend.material = rockShiny[Random.Range(0, rockShiny.Length)];
			}
			else {
				rend.material = rockNormal[Random.Range(0, rockNormal.Length)];
			}
			rend.material.color = color;
		}

		public void ShowForest(Color color, bool isShiny=false) {
			HideAll();
			obj_Solid_Forest.SetActive(true);	
			foreach (Renderer gen in obj_Solid_Forest.GetComponentsInChildren<Renderer>()) {	
				if (isShiny) {
					gen.material = rockShiny[Random.Range(0, rockShiny.Length)];
				}
				else {
					gen.material = rockNormal[Random.Range(0, rockNormal.Length)];
				}
				gen.material.color = color;
			}
		}

		public void ShowLiquid(Color color) {
			HideAll();
			obj_Liquid.SetActive(true);
			// The liquid's tint goes through a shader property on the child named "liquid", not
			// through the material colour.
			Renderer rend = obj_Liquid.transform.Find("liquid").GetComponent<Renderer>();
			rend.material.SetColor("_horizonColor", color);
		}


	}
}
