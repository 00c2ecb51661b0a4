/*
 * Marks one button per selection group as the chosen one by tinting its sprite yellow and setting
 * the group's previous choice back to white. A static list shared by all instances holds the
 * buttons that are currently highlighted. The highlight moves to this button when it is clicked,
 * or when Start or a later enable finds that the doll's current index for the group equals
 * myIndex. In the Other group, a button only displaces highlighted buttons that have the same
 * otherGroupNum.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupHighlight : MonoBehaviour {

	public enum Group{ HairStyle,DressStyle,DressPatternStyle,DressPrintStyle,FaceStyle,Effects,Actions,Studios,Other};

	public DressupHandler doll;
	public Group mGroup;
	public int otherGroupNum=0;
	[HideInInspector]
	public int myIndex=0;

	public UISprite mSprite;

	void Awake(){
		if(!mSprite){
			mSprite=GetComponentInChildren<UISprite>();
		}
	}

	void OnClick(){
		HighLightMe();
	}
	
	void OnEnable(){
		// doll is assigned only in Start, so the first enable, which runs before Start, skips this
		// check. Later enables resync the highlight with the doll's current choice.
		if(doll!=null){
		CheckColors();
		}
	}

	static public List<GroupHighlight> highlit;

	// Use this for initialization
	void Start () {
		// The index is parsed from the last two characters of the object's name, so "Hair07" gives
		// 7. A name shorter than two characters, or one that does not end in digits, throws here.
		myIndex=int.Parse(transform.name.Substring(transform.name.Length-2));
		doll=DressupHandler.Instance;
		CheckColors();
	}

	void CheckColors(){
		switch(mGroup){
		// Other and Studios have no case here, so buttons in those groups are highlighted only by
		// a click.
		case Group.HairStyle:if(doll.HairIndex==myIndex){
				HighLightMe();
			}break;
		case Group.DressStyle:if(doll.DressIndex==myIndex){
				HighLightMe();
			}break;
		case Group.DressPatternStyle:if(!doll.isPrint&&doll.DressTextureIndex==myIndex){
				HighLightMe();
			}break;
		case Group.DressPrintStyle:if(doll.isPrint&&doll.DressTexturePrintIndex==myIndex){
				HighLightMe();
			}break;
		case Group.FaceStyle:if(doll.faceIndex==myIndex){
				HighLightMe();
			}break;
		case Group.Effects:if(doll.play.confettiIndex==myIndex){
				HighLightMe();
			}break;
		case Group.Actions:if(doll.play.actionIndex==myIndex){
				HighLightMe();
			}break;
		}
	}

	void HighLightMe(){
		if(highlit==null){
			highlit=new List<GroupHighlight>();
		}
		// The loop runs backwards so that RemoveAt does not shift and skip the entry after a
		// removed one.
		for(int i=highlit.Count-1;i>=0;i--){
			if(highlit[i].mGroup==mGroup){
				// Inside the Other group, only entries with an equal otherGroupNum count as the
				// same group.
				if(mGroup!=Group.Other||otherGroupNum==highlit[i].otherGroupNum){
				highlit[i].mSprite.color=new Color(1,1,1,0.85f);
				highlit.RemoveAt(i);}
			}
		}

		highlit.Add(this);
		mSprite.color = new Color (1, 1, 0, 0.85f);
	}
}
