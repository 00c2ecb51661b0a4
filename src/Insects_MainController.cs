/*
 * Runs a single-scene bug-smashing game: an enum state machine switches UI screens and music,
 * spawns waves of bugs and boss bugs on repeating invokes, and tracks how damaged the current food
 * is. Update compares the requested state (cState) with the last applied one (lState) and lets
 * SwapStates run the exit and enter steps. Taps, pinches and drags arrive from static
 * FingerGestures events and raycast into the scene, sending SmashBug, PinchBug or SliceBug to
 * every collider near the hit point. Bugs report back through KillBug, AttackFood and HitAlly,
 * which drive the score, the fruit's broken stage and the Lose state. Tracker objects registered
 * through AddTracker and RemoveTracker gate play: with none registered the game pauses and the AR
 * camera holder is moved away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Insects_MainController : MonoBehaviour {
	#region variables
	public bool debugClearPlayerprefs;
	/// <summary>
	/// Singleton set in Awake; any later controller logs an error and destroys its own component.
	/// </summary>
	public static Insects_MainController instance;

	public GameObject[] startScreens;
	public GameObject[] playScreens;
	public GameObject[] pauseScreens;
	public GameObject[] winScreens;
	public GameObject[] loseScreens;

	public GameObject[] bugTypes;
	public GameObject[] squashEffects;

	public GameObject arCameraHolder;

	/// <summary>
	/// Index into Fruits; AdvanceFruitLevel wraps it with a modulo, so it stays below Fruits.Count.
	/// </summary>
	public int currentFruit;
	/// <summary>
	/// Index into the current fruit's breakdown array, recomputed from foodDurability by
	/// CheckFruit; 0 is the intact model.
	/// </summary>
	public int currentFruitStage;
	public GameObject activeFruit;
	public GameObject[] AppleBreakdown;
	public GameObject[] MelonBreakdown;
	public GameObject[] BurgerBreakdown;
	public GameObject[] SandwichBreakdown;
	public GameObject[] FlowerBreakdown;
	/// <summary>
	/// Filled in Awake in the order apple, melon, burger, flower; each entry holds that food's
	/// models from least to most damaged.
	/// </summary>
	public List<GameObject[]> Fruits = new List<GameObject[]>();

	/// <summary>
	/// cState is the requested state and lState the last one SwapStates applied; any code may set
	/// cState and the swap happens on the next Update.
	/// </summary>
	public GameState cState;
	public GameState lState;

	public enum GameState {
		Start,
		Setup,
		Play,
		Pause,
		Lose,
		Win
	}

	public Difficulty currentDifficulty;
	
	public enum Difficulty{
		Easy ,
		Normal ,
		Hard 
	}
	
	/// <summary>
	/// Registered by AddTracker and RemoveTracker; while this list is empty, Play switches to Pause
	/// and the camera holder is forced down.
	/// </summary>
	public List<GameObject> knownTrackers;
	/// <summary>
	/// Live bug instances; destroyed entries are pruned only when SpawnBug finds the list over
	/// maxBugs.
	/// </summary>
	public List<GameObject> knownBugs;

	public float bugSpawnTime = 2f;
	private float gameStartTime;
	public int bugsSmashed;
	public int score;
	public int maxBugs = 25;
	public float hitRadius = 2f;
	/// <summary>
	/// Runs from 1 (intact) down to 0; reaching 0 or less through AttackFood or HitAlly sets the
	/// Lose state.
	/// </summary>
	public float foodDurability = 1f;

	public UILabel bugsSmashedLabel;
	public UISprite foodDurabilityBar;
	public GameObject tapToContinueLabel;

	public bool isSetup;
	public GameObject TableCloth;
	private bool isPinch= false;
	private bool isDrag= false;
	/// <summary>
	/// Set only by the Easy difficulty; while set, taps that arrive during a pinch or drag are
	/// ignored.
	/// </summary>
	private bool tapToKillAll= false;

	private bool BossGraphics2Shown;

	private bool canContinue = false;
	private bool isBossGraphic = false;
	/// <summary>
	/// Holds the spawned boss instance; while it exists, SpawnBug does nothing and Update holds
	/// back the tutorials and boss graphics.
	/// </summary>
	private GameObject activeBossBug;
	public GameObject BossMusicGO;
	public GameObject MainMusicGO;
	//--for spawning
	private GameObject bugSpawned;
	/// <summary>
	/// Number of upcoming SpawnBug calls to drop; set to 1 after each bugTypes[2] spawn, so that
	/// type takes up two spawn slots.
	/// </summary>
	private int skip;
	
	//----------------
	public GameObject[] Tutorials;
	public GameObject[] BossGraphics;

	//---
	private bool isTutorial;
	private bool tutComplete;
	public AudioClip[] BugSounds;
	public AudioClip BossBugSound;
	public AudioClip BossBugSoundChime;
	public AudioClip BossBugSoundChimeTut;

	private bool isSwapping;

	private float timePaused;


	//--hi score
	public int highScore;

	private float lastTimeScale;
	#endregion
	#region required
	private void Awake (){

		// Wipes every saved preference, the stored high score among them, before anything reads
		// it.
		if(debugClearPlayerprefs){
			PlayerPrefs.DeleteAll();
		}
		
		if(instance==null){
			instance=this;
		}else{
			Debug.LogError("multiple controllers");
			Destroy(this);
		}
		// The object named "TableCloth" is looked up once here; ToggleTableCloth and
		// ChangeDifficulty switch it on and off later.
		TableCloth = GameObject.Find ("TableCloth");
		// The gesture events are static, so each subscription is removed again in OnDestroy;
		// otherwise the events would keep calling a destroyed controller.
		FingerGestures.OnTap += TapScreen;
		FingerGestures.OnPinchMove += PinchScreen;
		FingerGestures.OnPinchEnd += PinchEnd;
		FingerGestures.OnDragMove += SliceScreen;
		FingerGestures.OnDragEnd += DragEnd;

		Fruits.Add(AppleBreakdown);
		Fruits.Add(MelonBreakdown);
		Fruits.Add(BurgerBreakdown);
		Fruits.Add(FlowerBreakdown);

		
	}
	
	
	private void OnDestroy (){
		FingerGestures.OnTap -= TapScreen;
		FingerGestures.OnPinchMove -= PinchScreen;
		FingerGestures.OnPinchEnd -= PinchEnd;
		FingerGestures.OnDragMove -= SliceScreen;
		FingerGestures.OnDragEnd -= DragEnd;
	}
	
	private void PinchEnd (Vector2 fingerPos1, Vector2 fingerPos2){
		isPinch=false;
	}
	
	private void DragEnd (Vector2 fingerPos){
		isDrag=false;
	}
	
	
	
	
	
	
	#endregion
	
	public void ToggleTableCloth(bool mode){
		TableCloth.active= mode;
	}
	
	public void BackToMainMenu(){
		Application.LoadLevel(0);
	}
	private void Update (){

		if(cState!=lState){
			SwapStates();
		}

		switch(cState){ 
		case GameState.Start:
			break;
		case GameState.Setup:
			
			

			break;
		case GameState.Play:
			// Once the kill count lands exactly on 15, 30 or 45 (with waveScale 15), SpawnBug is
			// called every frame until it produces the boss; the early return skips the rest of
			// Update, including UpdateUI, for that frame.
			if(!activeBossBug){

				if(bugsSmashed==waveScale||
				   bugsSmashed==(waveScale*2)||
				   bugsSmashed==(waveScale*3)){
					SpawnBug();
					return;
				}
			}
			// Each tutorial is shown once per game. Tutorial 1 appears only after the first boss
			// is gone and the count has passed waveScale, for example at kill 16; ClearGame resets
			// these flags.
			if(bugsSmashed==0&&!hasShownTut[0]&&!activeBossBug){
				ShowTutorial(0);
				hasShownTut[0]=true;
			}
			if(bugsSmashed>waveScale &&!hasShownTut[1]&&!activeBossBug){
				ShowBossGraphic(0);
				ShowTutorial(1);
				hasShownTut[1]=true;
			}
			if(bugsSmashed>(waveScale*2) &&!hasShownTut[2]&&!activeBossBug){
				ShowBossGraphic(1);
				ShowTutorial(2);
				hasShownTut[2]=true;
			}
			if(bugsSmashed>(waveScale*3)&&!activeBossBug&&!BossGraphics2Shown){
				ShowTutorial(3);
				hasShownTut[3]=true;
				ShowBossGraphic(2);
				BossGraphics2Shown =true;
			}


			// An empty list triggers three spawn attempts. Each one can still be dropped by skip,
			// the tutorial or the boss checks.
			if(knownBugs.Count == 0){
				SpawnBug();
				SpawnBug();
				SpawnBug();
			}

			if(knownTrackers.Count == 0){
				cState = GameState.Pause	;
			}
			break;
		case GameState.Pause:
			// Pause keeps the camera holder below the scene until trackers come back. A game that
			// was never set up goes to Setup, otherwise play resumes.
			arCameraHolder.transform.position= Vector3.up * -10;
			if(knownTrackers.Count != 0 && !isTutorial){
				if(isSetup){
					cState = GameState.Play;
				}else{
					cState = GameState.Setup;
				}
			}
			break;
		case GameState.Win:

			break;
		case GameState.Lose:

			break;


		}


		if(knownTrackers.Count == 0){
			//hack, if there are no active trackers, the camera should be forced down
			//most likely due to some state where vuforia hasnt been called to update the scene
			//becuae a better OnTrackablesUpdate doesnt exist						
			arCameraHolder.transform.position= Vector3.up * -100;
		}
		UpdateUI();
	}
	
	private void UpdateUI(){
		// Score is recomputed each frame from kills times a difficulty factor of 1, 2 or 4, so 10
		// kills on Hard show 40.
		if(currentDifficulty == Difficulty.Easy){
			score = bugsSmashed;
		}
		if(currentDifficulty == Difficulty.Normal){
			score = bugsSmashed*2;
		}
		if(currentDifficulty == Difficulty.Hard){
			score = bugsSmashed*4;
		}


		bugsSmashedLabel.text = "" + score + "";
		foodDurabilityBar.fillAmount = foodDurability;
	}

	private void SetupGame(){

		// Spawning starts at once and repeats every bugSpawnTime seconds of scaled time; ClearGame
		// and ShowTutorial cancel it.
		InvokeRepeating("SpawnBug",0,bugSpawnTime);
		maxBugs = 25;

		bugsSmashedLabel.text = "TAP A BUG TO SMASH\nDEFEND THE APPLE"; 
		bugsSmashed = 0;
		foodDurability = 1;
		foodDurabilityBar.fillAmount = foodDurability;

		currentFruit = 0;
		currentFruitStage = 0;

		// Removing the old model makes CheckFruit create stage 0 of fruit 0, because activeFruit
		// is null when it runs.
		if(activeFruit) Destroy(activeFruit);
		activeFruit = null;

		CheckFruit();
		Time.timeScale = 1;
		gameStartTime = Time.realtimeSinceStartup;
		isSetup = true;
	}

	private void ClearGame(){

		// With no arguments this cancels every pending Invoke on this component, including
		// HideTutorial and ShowContinueLabel. The Lose branch of SwapStates schedules
		// ShowContinueLabel only after calling ClearGame.
		CancelInvoke();

		foreach(GameObject go in knownBugs){
			Destroy(go);
		}
		knownBugs.Clear();
		isSetup = false;

		hasShownTut[0]=hasShownTut[1]=hasShownTut[2]=hasShownTut[3]=false;
		BossGraphics2Shown = false;
		CheckHighScore();
	}

	public void ResetHighScore(){
		PlayerPrefs.SetInt("highScore", 0);
		PlayerPrefs.Save();
		Debug.Log("HS reset");
	}

	public void AdvanceFruitLevel(){

		foreach(GameObject go in knownBugs){
			Destroy(go);
		}
		knownBugs.Clear();

		// Wraps around the four foods: from index 3, 4 % 4 gives 0, so the apple comes back.
		currentFruit ++;
		currentFruit %= Fruits.Count;
		currentFruitStage = 0;
		foodDurability = 1;
		Destroy(activeFruit);
		activeFruit = null;
		
		CheckFruit();


	}

	public void AttackFood(){
		if(cState != GameState.Play){
			Debug.LogWarning("Something attacking food while !Playing");
			return;
		}
		// Each call removes one twenty-fifth of full durability; HitAlly removes a quarter.
		foodDurability-= 1f/25f;
		CheckFruit();

		if(foodDurability<=0){
			cState = GameState.Lose; 
		}
	}

	public void CheckFruit(){
		// With N models, the loop finds the first i in 1..N-1 with 1 - i/N <= durability, and the
		// decrement turns it into a stage. For N = 4: durability 1 gives stage 0, durability 0.6
		// fails at i = 1 (0.75) and breaks at i = 2, giving stage 1, and durability 0.2 never
		// breaks, so i ends at 4 and becomes stage 3.
		int maxLevels = Fruits[currentFruit].Length;
		int i = 1;
		//set i=1, we may have to break the second apple
		i = 1;
		for(;i<maxLevels;i++){
			if(1-(1f*i/maxLevels) <= foodDurability){
				break;
			}
		}
		i--; //because it is borken
		

		// A new model is created only when the stage changes or no model exists, so repeated
		// attacks within one stage don't rebuild it.
		if(currentFruitStage != i  || activeFruit==null){

			currentFruitStage = i;

			if(activeFruit!=null){
				Destroy(activeFruit);
			}

			activeFruit = GameObject.Instantiate(Fruits[currentFruit][currentFruitStage]);
			Debug.Log("new Fruit!");

		}
	}

	private void TapScreen(int fingerIndex, Vector2 pos1){
		// Both short overloads pass a held time of 0.25, which the full overload does not read.
		TapScreen(fingerIndex,pos1,0.25f);
	}

	private void TapScreen(Vector2 pos1){
		TapScreen(1,pos1,.25f);
	}




	private void TapScreen(int fingerIndex, Vector2 pos1,float heldTime){
		//----------------------------- first ensure no next button press
		if(cState == GameState.Lose && canContinue){
			cState = GameState.Start;
		}
		//-------------------------------------------
		if(tapToKillAll){
			if(isPinch || isDrag){
				return;	
			}
		}


		// During tutorial 0, a tap is the only gesture that completes it: it plays the named scene
		// bug's death animation and hides the tutorial 3 seconds later. Taps before canContinue,
		// or after completion, are swallowed until HideTutorial runs.
		if(!isBossGraphic&&activeTut==0&&isTutorial&&!tutComplete){
			if(canContinue){
				tutComplete = true;
				PlayTutorialSound();
				GameObject tutorialBug = GameObject.Find("Fire Ant FBX");
				((Animation)tutorialBug.GetComponentInChildren(typeof(Animation))).CrossFade("fireant_death");
				Destroy(Instantiate(squashEffects[0],tutorialBug.transform.position,tutorialBug.transform.rotation),2);
				Invoke("HideTutorial",3);
			}
			return;
		}else	if(activeTut==3&&isTutorial&&!tutComplete){
			tutComplete = true;
			PlayTutorialSound();
			Invoke("HideTutorial",1);
			return;
		}
		

		if(isUIBlocked){
			return;	
		}


		RaycastHit rHit;
		
		if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(pos1.x,pos1.y)),out rHit)){
			// A collider whose name contains "Ally" gets SmashBug directly. Then every collider
			// within hitRadius of the hit point gets it as well.
			if(rHit.collider.name.Contains("Ally")){
				rHit.collider.gameObject.SendMessage("SmashBug",SendMessageOptions.DontRequireReceiver);
			}
				foreach(Collider col in Physics.OverlapSphere(rHit.point,hitRadius)){

					col.gameObject.SendMessage("SmashBug",SendMessageOptions.DontRequireReceiver);
				}
				
				GameObject effect = squashEffects[0];
				// The effect prefab's own position serves as an offset from the hit point, and the
				// copy is destroyed after 2 seconds.
				Destroy(Instantiate(effect,rHit.point +effect.transform.position,effect.transform.rotation),2);
		}
	}
	
	private void PinchScreen(Vector2 pos1, Vector2 pos2, float delta){
		isPinch = true;

		// Tutorial 2 is completed only by a pinch, in the same way a tap completes tutorial 0.
		if(!isBossGraphic&&activeTut==2&&isTutorial&&!tutComplete){
			if(canContinue){
				tutComplete = true;
				PlayTutorialSound();
				GameObject tutorialBug = GameObject.Find("House Fly");
				((Animation)tutorialBug.GetComponentInChildren(typeof(Animation))).CrossFade("housefly_death");
				Destroy(Instantiate(squashEffects[0],tutorialBug.transform.position,tutorialBug.transform.rotation),2);
				Invoke("HideTutorial",3);
			}
			return;
		}




		if(isUIBlocked){
			return;	
		}
		// The raycast is aimed at the midpoint between the two fingers.
		pos1 = (pos1+pos2)/2;
		
		RaycastHit rHit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(pos1.x,pos1.y)),out rHit)){

			foreach(Collider col in Physics.OverlapSphere(rHit.point,hitRadius)){
				col.gameObject.SendMessage("PinchBug",SendMessageOptions.DontRequireReceiver);
			}
			
			GameObject effect = squashEffects[1];
			Destroy(Instantiate(effect,rHit.point +effect.transform.position,effect.transform.rotation),.5f);

		}
	}
	private void SliceScreen(Vector2 pos1, Vector2 delta){
		isDrag = true;

		// Tutorial 1 is completed only by a drag, in the same way a tap completes tutorial 0.
		if(!isBossGraphic&&activeTut==1&&isTutorial&&!tutComplete){
			if(canContinue){
				tutComplete = true;
				PlayTutorialSound();
				GameObject tutorialBug = GameObject.Find("Recluse Spider");
				((Animation)tutorialBug.GetComponentInChildren(typeof(Animation))).CrossFade("recluse_spider_death");
				Destroy(Instantiate(squashEffects[0],tutorialBug.transform.position,tutorialBug.transform.rotation),2);
				Invoke("HideTutorial",3);
			}
			return;
		}


		if(isUIBlocked){
			return;	
		}
		
		RaycastHit rHit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(pos1.x,pos1.y)),out rHit)){
				foreach(Collider col in Physics.OverlapSphere(rHit.point,hitRadius)){
					col.gameObject.SendMessage("SliceBug",SendMessageOptions.DontRequireReceiver);
				}
				
				GameObject effect = squashEffects[2];
				Destroy(Instantiate(effect,rHit.point +effect.transform.position,effect.transform.rotation),2);
		}
	}

	/// <summary>
	/// Used as a RemoveAll predicate. Unity's equality also treats destroyed objects as null, so
	/// destroyed bugs get pruned.
	/// </summary>
	public bool isGameObjectNull(GameObject go){
		return go == null;
	}

	public void TurnOffMusic(){
		
		// Switches straight back to the main track with no fade, and leaves any running
		// UpdateMusic coroutine alone.
		BossMusicGO.active = false;
		MainMusicGO.active = true;
	}


	public void SetMusic(bool isBoss=false){

		if(isBoss){
			if(BossMusicGO.active == true){//do nothing
				return;
			}else{
				// UpdateMusic is started by its string name, so this string call can stop it; the
				// fade coroutines are started from an IEnumerator and are not stopped here.
				StopCoroutine("UpdateMusic");
				StartCoroutine(FadeMusicToBoss(1));	
			}
		}else{
			if(MainMusicGO.active == true){//do nothing
				return;
			}else{
				StopCoroutine("UpdateMusic");
				StartCoroutine(FadeMusicToMain(1));	
			}
		}
	}
	
	IEnumerator UpdateMusic(){
		//this function updates the music volume level, ongoing
		AudioSource BossMusic = BossMusicGO.GetComponent<AudioSource>();
		AudioSource MainMusic = MainMusicGO.GetComponent<AudioSource>();
		while(true){
			// Keeps both tracks at the master music volume on every frame until SetMusic stops it.
			BossMusic.volume = AudioController.instance.MusicVolume;
			MainMusic.volume = AudioController.instance.MusicVolume;

			yield return null;
		}
	}
	
	IEnumerator FadeMusicToBoss(float time){
		//this function fades in over time
		
		float startTime = Time.timeSinceLevelLoad;
		AudioSource BossMusic = BossMusicGO.GetComponent<AudioSource>();
		AudioSource MainMusic = MainMusicGO.GetComponent<AudioSource>();
		
		BossMusicGO.active = true;
		MainMusicGO.active = true;
		
		// This loop uses level time, which Time.timeScale scales. With time 1, a quarter of a
		// second in, the boss track plays at 0.25 and the main track at 0.75, both times the
		// master volume.
		while(Time.timeSinceLevelLoad - startTime < time){
			
			BossMusic.volume = (Time.timeSinceLevelLoad - startTime)/time;
			MainMusic.volume = 1-((Time.timeSinceLevelLoad - startTime)/time);
			
			BossMusic.volume *= AudioController.instance.MusicVolume;
			MainMusic.volume *= AudioController.instance.MusicVolume;
			yield return null;
		}
		
		// Only the boss track stays active afterwards, and UpdateMusic takes over its volume.
		MainMusicGO.active = false;
		BossMusicGO.active = true;
		StartCoroutine("UpdateMusic");
	}

	
	IEnumerator FadeMusicToMain(float time){
		float startTime = Time.timeSinceLevelLoad;
		AudioSource BossMusic = BossMusicGO.GetComponent<AudioSource>();
		AudioSource MainMusic = MainMusicGO.GetComponent<AudioSource>();
		
		BossMusicGO.active = true;
		MainMusicGO.active = true;
		
		// This is the reverse crossfade of FadeMusicToBoss, ending with only the main track
		// active.
		while(Time.timeSinceLevelLoad - startTime < time){
			BossMusic.volume = 1 - ((Time.timeSinceLevelLoad - startTime)/time);
			MainMusic.volume = (Time.timeSinceLevelLoad - startTime)/time;
			
			BossMusic.volume *= AudioController.instance.MusicVolume;
			MainMusic.volume *= AudioController.instance.MusicVolume;
			yield return null;
		}
		
		MainMusicGO.active = true;
		BossMusicGO.active = false;
		StartCoroutine("UpdateMusic");
	}

	
	public void SpawnBug(){
		bugSpawned = null;

		// Spawning pauses while a boss instance is alive, while a tutorial is showing, or while
		// the game is paused.
		if(activeBossBug != null || isTutorial || cState == GameState.Pause){//do nothing,we have a bossbug/tutorial running
			return;
		}

		if(skip>0){
			skip--;
			return;
		}

		// A count above maxBugs (26 or more with the default) only triggers pruning of destroyed
		// entries; no bug spawns on that call.
		if(knownBugs.Count>maxBugs){
			knownBugs.RemoveAll(isGameObjectNull);
			return;
		}

		// Kills are taken modulo waveScale*7, which is 105 with waveScale 15. Counts 0–14 give
		// type 0, exactly 15 gives boss 3, 16–29 type 1, 30 boss 4, 31–44 type 2 and 45 boss 5.
		// Later waves mix types, and from 61 on each ordinary spawn has a 1-in-5 chance of type 6.
		if(bugsSmashed%(waveScale*7)<waveScale){
			bugSpawned = bugTypes[0];//recluse Ally
		}else if(bugsSmashed%(waveScale*7) == waveScale){
			bugSpawned = activeBossBug = bugTypes[3] ;//boss rec


		}else if(bugsSmashed%(waveScale*7)<waveScale*2){
			bugSpawned = bugTypes[1];//housefly Ally 
		}else if(bugsSmashed%(waveScale*7) == waveScale*2){
			bugSpawned = activeBossBug = bugTypes[4];//bosshousefly


		}else if(bugsSmashed%(waveScale*7)<waveScale*3){
			bugSpawned = bugTypes[2];//mosquitto	
		}else if(bugsSmashed%(waveScale*7) == waveScale*3){
			bugSpawned = activeBossBug = bugTypes[5] ;//boss mosquitto	


		}else if(bugsSmashed%(waveScale*7)<waveScale*4){
			// Random.Range with ints excludes its upper bound, so this picks index 0 or 1.
			bugSpawned = bugTypes[(Random.Range(0,2))] ;//rec or fly, 50/50
		}else if(bugsSmashed%(waveScale*7) == waveScale*4){
			bugSpawned = activeBossBug = bugTypes[(Random.Range(3,5))];//boss rec or fly 50/50


		}else if(bugsSmashed%(waveScale*7)<waveScale*5){
			if(Random.Range(0,5) == 4){
				bugSpawned = bugTypes[6];//mixture with all Food;	
			}else{
				bugSpawned = bugTypes[(Random.Range(1,3))] ;//fly or mosquito, 50/50
			}
		}else if(bugsSmashed%(waveScale*7) ==waveScale*5){
			bugSpawned = activeBossBug = bugTypes[(Random.Range(4,6))] ;//boss fly or mosquito, 50/50

		}else if(bugsSmashed%(waveScale*7)<waveScale*6){
			if(Random.Range(0,5) == 4){
				bugSpawned = bugTypes[6];//mixture with all Food;	
			}else{
				// Range(2,4) gives 2 or 3, and the modulo maps them to index 2 or 0; the boss
				// branch below adds 3, giving 5 or 3.
				bugSpawned = bugTypes[(Random.Range(2,4)%3)] ;//fly or mosquito, 50/50
			}
		}else if(bugsSmashed%(waveScale*7) ==waveScale*6){
			bugSpawned = activeBossBug = bugTypes[(Random.Range(2,4)%3)+3] ;//boss fly or mosquito, 50/50

		}else if(bugsSmashed%(waveScale*7)<waveScale*7){
			if(Random.Range(0,5) == 4){
				bugSpawned = bugTypes[6];//mixture with all Food;	
			}else{
				bugSpawned = bugTypes[(Random.Range(0,3))];//any non ally
			}				
		}else if(bugsSmashed==waveScale*7){
		}

		if(bugSpawned!=null){
			if(bugSpawned == bugTypes[2]){
				skip = 1;//skips next
			}
			// When a boss prefab was chosen, activeBossBug still refers to that prefab, so this
			// match swaps the field over to the live instance, which then blocks further spawns.
			if(bugSpawned == activeBossBug){
				bugSpawned = activeBossBug = Instantiate(bugSpawned);	
			}else{
				bugSpawned = Instantiate(bugSpawned);
			}
			knownBugs.Add(bugSpawned);

		}else{
			Debug.Log("bad bug");
		}
		
	}

	/// <summary>
	/// One flag per tutorial index, set by Update so each tutorial plays once per game and reset in
	/// ClearGame.
	/// </summary>
	public bool[] hasShownTut = new bool[4];
	public int activeTut = -1;
	public int activeBossGraphic = -1;
	public void ShowTutorial(int TutorialIndex){		
		isTutorial = true;
		tutComplete = false;
		activeTut = TutorialIndex;

		canContinue = false;

		// canContinue turns true half a second later, so a gesture already in progress cannot
		// complete the tutorial at once.
		Invoke("ShowContinueLabel",.5f);

		// The tutorial starts on an empty board: spawning stops and every known bug is destroyed.
		CancelInvoke("SpawnBug");

		foreach(GameObject go in knownBugs){
			Destroy(go);
		}
		knownBugs.Clear();

		Tutorials[TutorialIndex].SetActiveRecursively(true);


	}
	
	public void HideTutorial(){
		isTutorial = false;
		foreach(GameObject go in Tutorials){
			go.SetActiveRecursively(false);
		}

		// ResumeBugs restarts spawning only if the state is still Play.
		ResumeBugs();
	}

	public void ShowBossGraphic(int BossIndex){
		isBossGraphic = true;
		activeBossGraphic = BossIndex;

		// The graphic hides itself after 3 seconds, and HideBossGraphic then restarts spawning.
		Invoke("HideBossGraphic",3);
		BossGraphics[BossIndex].SetActiveRecursively(true);

		CancelInvoke("SpawnBug");
	}
	public void HideBossGraphic(){
		isBossGraphic = false;
		foreach(GameObject go in BossGraphics){
			go.SetActiveRecursively(false);
		}

		if(!IsInvoking("SpawnBug")){
			// This restart uses a fixed 2-second interval rather than bugSpawnTime.
			InvokeRepeating("SpawnBug",0,2);
		}
	}
	
	private void ResumeBugs(){
 
		// Integer division makes game speed step up every 75 kills: 74 kills give 1, 75 give 2 and
		// 150 give 3.
		Time.timeScale = Mathf.Floor(1 +(bugsSmashed/75));
		if(cState == GameState.Play && !IsInvoking("SpawnBug")){

			InvokeRepeating("SpawnBug",0,bugSpawnTime);
		}

	}
	
	public void KillBug(GameObject bug, bool isPlayer = false){ //called by bugController 
		if(knownBugs.Contains(bug)){
			knownBugs.Remove(bug);
		}


		// Only kills reported with isPlayer set add to the count; other callers just remove the
		// bug from the list.
		if(!isPlayer){//else it would run twice
			return;//if killed by AP
		}


		bugsSmashed ++;
		// Every waveScale-th kill also spawns a bug at once, which is how the boss appears right
		// on the wave boundary.
		if(bugsSmashed%waveScale ==0){
			SpawnBug();
		}
		Time.timeScale = Mathf.Floor(1 +(bugsSmashed/75));
	}


	






	public void playBossBugSound(){
		AudioController audio = FindObjectOfType(typeof(AudioController)) as AudioController;
		audio.PlaySound(BossBugSound);
		audio.PlaySound(BossBugSoundChime);
	}
	
	public void PlayTutorialSound(){
		AudioController audio = FindObjectOfType(typeof(AudioController)) as AudioController;
		
		audio.PlaySound(BossBugSound);
		audio.PlaySound(BossBugSoundChimeTut);
	}
	
	
	public void playBugSound(){
		AudioController audio = FindObjectOfType(typeof(AudioController)) as AudioController;
		audio.PlaySound(BugSounds[Random.Range(0,BugSounds.Length)]);
	}
	
	#region screenSwap
	private void SwapStates(){
		/* enter state machine- and screen swap 
		  * done on demand; could be polled instead
		  */
		if(lState == cState){
			return;
		}
		if(isSwapping == true){
			return;
		}
		isSwapping = true;
		ClearScreens();
		switch(lState){
		case GameState.Start:
			
			break;
		case GameState.Setup:
			
			
			break;
		case GameState.Play:
			
			break;
		case GameState.Pause:
			// gameStartTime is moved forward by the time spent paused, measured in real time.
			gameStartTime += Time.realtimeSinceStartup-timePaused;
			break;
		case GameState.Win:
			ClearGame();
			
			break;
		case GameState.Lose:
			
			break;
		}
		
		// lState is updated before the enter actions run. The Setup branch then sets cState to
		// Play, so the next Update performs a second swap into Play.
		lState = cState;
		
		
		switch(cState){
		case GameState.Start:

			foreach(GameObject go in startScreens){
				go.SetActiveRecursively(true);
			}
			ClearGame();
			TurnOffMusic();

			break;

		case GameState.Setup:
			SetupGame();
			canContinue = false;
			SetMusic(false);
			cState = GameState.Play;
			
			break;


		case GameState.Play:


			
			foreach(GameObject go in playScreens){
				if(go!=null){
					go.SetActiveRecursively(true);
				}
			}

			// Bugs that PauseBug froze when entering Pause are resumed here.
			foreach(BugController bug in (BugController[])FindObjectsOfType(typeof(BugController))){
				bug.ResumeBug();
			}

			// Entering Play before SetupGame has run sends the game to Setup, which runs SetupGame
			// and comes back to Play.
			if(!isSetup){
				cState = GameState.Setup;	
			}
			// Raises the camera holder above the scene.
			arCameraHolder.transform.position= Vector3.up * 100;

		if(!IsInvoking("SpawnBug")){
			InvokeRepeating("SpawnBug",0,2);
		}
			break;

		case GameState.Pause:


			foreach(GameObject go in pauseScreens){
				if(go!=null){
					go.SetActiveRecursively(true);
				}
			}
			timePaused = Time.realtimeSinceStartup;
			foreach(BugController bug in (BugController[])FindObjectsOfType(typeof(BugController))){
				bug.PauseBug();
			}
			break;
		case GameState.Win:

			foreach(GameObject go in winScreens){
				if(go!=null){
					go.SetActiveRecursively(true);
				}
			}
			
			break;
			
		case GameState.Lose:
			foreach(GameObject go in loseScreens){
				if(go!=null){
					go.SetActiveRecursively(true);
				}
			}


			// ClearGame already saves a beaten high score. The second CheckHighScore call just
			// reloads highScore for the label.
			ClearGame();
			UILabel BugsKilled = GameObject.Find("BugsKilled").GetComponent<UILabel>();
			BugsKilled.text = ""+score;

			UILabel MaxBugs = GameObject.Find("MostBugsKilled").GetComponent<UILabel>();



			CheckHighScore();
			MaxBugs.text = "" + highScore;
			
			// The continue prompt stays hidden for 2 seconds; ShowContinueLabel shows it and also
			// enables the tap back to Start.
			tapToContinueLabel.SetActiveRecursively(false);
			Invoke("ShowContinueLabel",2);
			break;

		}
		
		
		
		Debug.Log(string.Format("{0} to {1} ", lState, cState));//0 =lState, 1= cState
		isSwapping = false;
	}

	private void ShowContinueLabel(){
		canContinue = true;
		// Tutorials use canContinue as well, but the label itself only appears on the Lose screen.
		if(cState == GameState.Lose){
			tapToContinueLabel.SetActiveRecursively(true);
		}
	}

	private void CheckHighScore(){
		// The saved best defaults to 0, and it is written back only when the current score is
		// higher.
		highScore = PlayerPrefs.GetInt("highScore",0);
		if(score > highScore){
			highScore = score;
			PlayerPrefs.SetInt("highScore", highScore);
			PlayerPrefs.Save();
		}
	}

	private void ClearScreens(){
		foreach(GameObject go in startScreens){
			if(go!=null){
				go.SetActiveRecursively(false);
			}
		}
		
		foreach(GameObject go in playScreens){
			if(go!=null){
				go.SetActiveRecursively(false);
			}
		}
		
		foreach(GameObject go in pauseScreens){
			if(go!=null){
				go.SetActiveRecursively(false);
			}
		}
		
		foreach(GameObject go in winScreens){
			if(go!=null){
				go.SetActiveRecursively(false);
			}
		}
		
		foreach(GameObject go in loseScreens){
			if(go!=null){
				go.SetActiveRecursively(false);
			}
		}
	}
	#endregion

	/// <summary>
	/// Returns true when a ray from the UI camera at the current mouse position hits any collider,
	/// or false if no UICamera or camera component is found. The gesture's own position is not
	/// used.
	/// </summary>
	private bool isUIBlocked{ //checks if a UI blocks the screen beneath
		get {
			UICamera ui = (UICamera)FindObjectOfType(typeof(UICamera)); //if "UI Root" in scene

			if (ui == null) {
				return false;
			}

			Camera uiCamera = ui.GetComponent<Camera>();

			if (uiCamera == null) {
				return false;
			}

			return Physics.Raycast(uiCamera.ScreenPointToRay(Input.mousePosition));
		}
	}

	
	
	public void HitAlly(){

		// Each call removes a quarter of full durability, against one twenty-fifth for AttackFood.
		foodDurability-=1f/4;
		CheckFruit();
		
		if(foodDurability<=0){
			cState = GameState.Lose; 
		}
	}

	/// <summary>
	/// Kills per wave. The spawn table, the boss timing and the tutorials all step in multiples of
	/// this, default 15.
	/// </summary>
	public int waveScale = 15;


	public bool lazySusanActive= true;
	private void ChangeDifficulty(float difficulty){
		// Only the exact values 0, 0.5 and 1 are matched; any other value leaves the current
		// settings unchanged.
		if(difficulty == 0){
			currentDifficulty = Difficulty.Easy;
			tapToKillAll = true;
			lazySusanActive = true;
			TableCloth.active = true;
		}else if(difficulty == 0.5f){
			currentDifficulty = Difficulty.Normal;
			tapToKillAll = false;
			lazySusanActive = true;
			TableCloth.active = true;
		}else if(difficulty == 1){
			currentDifficulty = Difficulty.Hard;
			tapToKillAll = false;
			lazySusanActive = false;
			TableCloth.active = false;
		}
	}





	public void AddTracker(GameObject go){
		// Duplicates are ignored, so each tracker object counts once toward keeping play running.
		if(!knownTrackers.Contains(go)){
			knownTrackers.Add(go);
		}
	}

	public void RemoveTracker(GameObject go){
		knownTrackers.Remove(go);
	}
}
