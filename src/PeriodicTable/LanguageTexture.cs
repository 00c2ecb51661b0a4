/*
 * Exposes one mainTexture property over either an NGUI UITexture on the object or, when there is
 * none, the Renderer's material.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PeriodicTable {
	public class LanguageTexture : MonoBehaviour {
		
		Material mMaterial;
		UITexture mTexture;
		
		public Texture mainTexture
		{
			get{
				if (mTexture != null)
						return mTexture.mainTexture;
				else if (mMaterial != null)
						return mMaterial.mainTexture;
				else return null;
			}
			// With neither component present, the assigned value is dropped.
			set {
				if (mTexture != null)
				{
					mTexture.mainTexture = value;
					// Cycling enabled on an active widget reruns its disable and enable handling
					// so the new texture is picked up; a disabled widget stays disabled.
					if (mTexture.enabled)
					{
						mTexture.enabled = false;
						mTexture.enabled = true;
					}
					return;
				}
				else if (mMaterial != null)
				{
						mMaterial.mainTexture = value;
						return;
				}
			}
		}
		
		// Use this for initialization
		void Awake () {
			mTexture = GetComponent<UITexture>();
			if (mTexture == null)
			{
				try
				{
					// Renderer.material returns this renderer's own material instance, so texture
					// changes do not reach the shared material.
					mMaterial = GetComponent<Renderer>().material;
				}
				catch (MissingComponentException)
				{
				}
			}
			
		}
		
		string lastLanguage = string.Empty;
		static string dictionaryLanguage = string.Empty;
	
		void OnEnable()
		{
			// Turning itself off right after enabling keeps LateUpdate from running each frame.
			this.enabled = false;
			UpdateTexture();
		}
		
	
		void UpdateTexture()
		{
		}
		public string textureKey;
		static Dictionary<string, Texture2D> texDictionary;
		
		void LateUpdate () {
			UpdateTexture();
		}
	}
}
