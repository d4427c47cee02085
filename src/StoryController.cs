using UnityEngine;
using System.Collections.Generic;
using Renvedex;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class StoryController : MonoBehaviour {

	public static StoryController controller;
	public LevelStory[] levelStory;

	public bool hasLoadedData = false;
	
	// Pointer to a book.
	public StoryChapter currentBook;
	
	// Whether or not the story is locked so we cant talk to triggers.
	private bool isActive = false;

	public bool StoryLocked()
	{
		return isActive;
	}

	// Camera follow scripts.
	public List<CameraFollow> followScripts = new List<CameraFollow>();
	public List<FollowPlayer> followPlayerScripts = new List<FollowPlayer>();

	// flag for cam movement.
	private bool cameraMoved = false;
	private Vector3 origpos;

	// The main camera.
	public GameObject mainCamera;

	// Use this for initialization
	void Awake() {
		DontDestroyOnLoad(this);
		
		if(controller == null) { 
			controller = this;
		}
		
		else if (controller != this) {
			Destroy(gameObject);
		}
		
		checkLevel();
	}

	internal void LockStory()
	{
		isActive = true;
	}
	
	// Clicked the screen. Move on a frame.
	public void ScreenClicked(){
		// if there is more goto them, if not, end the book.
		if (currentBook.frames.Length > curFrame+1){
			// move to the next frame.
			curFrame++;
			NextPage();
		} else {
			// End the book
			MovementControl.control.UnblockPlayerMovement();
			isActive = false;
			
			currentBook.told = true;

			EndBook();
		}
	}
	
	// Starts processing the new book.
	private void StartBook() {
		MovementControl.control.BlockPlayerMovement();

	}

	internal void ClearLock() {
		isActive = false;
	}

	// Ends the book.
	private void EndBook() {
		currentBook = null;
		MovementControl.control.UnblockPlayerMovement();
		StoryGuiController.storyGui.EndPerformance();

		if (!ShipController.control.isMainMenu)
			CombatController.combatcontroller.SetCloakedStatus(false);
	}
	
	// Gets the next page in the book.
	public void NextPage(){
		LoadBookFrame();
	}


	// Loads a book given tag either from level or completely.
	public void LoadBook(string storyTag) {
		bool hasBook = false;
		
		checkLevel();
		
		if (curLevel != -1) {
			currentBook = levelStory[curLevel].findStoryByTag(storyTag);
			
			if (currentBook != null) {
				hasBook = true;
				curFrame = 0;
			}
			if (hasBook){
				StoryGuiController.storyGui.StartPerformance(); 
				
				if (!ShipController.control.isMainMenu)
				{
					if (currentBook.allowCombat)
						CombatController.combatcontroller.SetCloakedStatus(false); 
					else
						CombatController.combatcontroller.SetCloakedStatus(true); 
				}
				
				// Stop player movement.
				MovementControl.control.BlockPlayerMovement();
				
				// Locks the story controller.
				isActive = true;
				
				// Load the frame.
				LoadBookFrame();
			}
		}
	}
	
	// Locks the story and starts the performance.
	public void LoadBook(string storyTag, string frameTag) {
		isActive = true;
		StoryGuiController.storyGui.StartPerformance();
	}
	private bool newlevel = true;
	private int curLevel = -1;
	public string currentLevelString;

	private void checkLevel()
	{
		if ((LevelController.levelcontroller != null) &&
		    (currentLevelString != LevelController.levelcontroller.levelTag))
		{
			isActive = false;
			currentLevelString = LevelController.levelcontroller.levelTag;
			curLevel = findLevelByTag(LevelController.levelcontroller.levelTag);

			if (newlevel && curLevel != -1)
			{
				levelStory[curLevel].LoadXMLData();
				newlevel = false;
			}
		}
	}

	int curFrame = 0;

	// Finds the index of the level with the given tag.
	public int findLevelByTag(string tag){
		int found = -1;
		for(int i = 0; i < levelStory.Length; i++){
			if (levelStory[i].levelTag == tag){
				found = i;
				break;
			}
		}
		
		return found;
	}
	
	// Loads a certain frame in the current book.
	public void LoadBookFrame(){
		StoryGuiController.storyGui.loadFrame(currentBook.frames[curFrame]);

		if (currentBook.frames[curFrame].setFlagOnFrame.GetLength(0) > 0){
			foreach(StoryFlagSetter story_flag in currentBook.frames[curFrame].setFlagOnFrame){
				setFlagByTag(story_flag.tag, story_flag.setFlagTo);
			}
		}
	}
	
	// Finds if there is a story going.
	public bool BusyWithStory(){
		return StoryGuiController.storyGui.HasActiveStory();
	} 
	
	// Finds the story flag by tag.
	public StoryFlag findFlagByTag(string tag){
		checkLevel();
		// Check just level
		if (curLevel != -1){
			foreach(StoryFlag storyFlag in levelStory[curLevel].flags){
				if (storyFlag.tag == tag){
					return storyFlag;
				}
			}
		}
		Debug.Log("Didn't find " + tag);
		return null;
	}
	
	// Sets a story flag.
	public void setFlagByTag(string tag, bool state) {
		checkLevel();
		// Check just level
		if (curLevel != -1){
			foreach(StoryFlag storyFlag in levelStory[curLevel].flags){
				if (storyFlag.tag == tag ){
					storyFlag.set = state;
					break;
				}
			}
		}
	}

	// Wipes all of the story flags set for the level.
	public void WipeCurrentStoryFlags() {
		if (curLevel != -1){
			for (int i = 0; i < levelStory[curLevel].flags.Length; i++)
			{
				levelStory[curLevel].flags[i].set = false;
			}
		}

	}

	// Called by the follow script when initializing.
	public void RegisterFollow(CameraFollow cf) {
		if (cf.isMainCamera) {
			mainCamera = cf.gameObject;
		}
		this.followScripts.Add(cf); 
	}

	public void RegisterFollow(FollowPlayer pf) {
		this.followPlayerScripts.Add(pf);
	}	
	
	// Stops all cameras from following.
	public void disableFollow() {
		foreach (CameraFollow cf in followScripts) {
			cf.enabled = false;
		}
		
		foreach (FollowPlayer fp in followPlayerScripts) {
			fp.enabled = false;
		}
	}
	
	// Enables all the cameras.
	public void enableFollow(bool lerpCamera) {
		if (lerpCamera) {
			foreach (CameraFollow cf in followScripts) {
				if (!cf.isMainCamera) {
					cf.enabled = true;
				}
				else
				{
					iTween.Stop(mainCamera);
					iTween.MoveTo(mainCamera, this.origpos, .5f);
					cameraMoved = false; 					
					this.CancelInvoke("EnableMainFollow");
					this.Invoke ("EnableMainFollow", 0.5f);
				}
			}
			
			foreach (FollowPlayer fp in followPlayerScripts) {
				fp.enabled = true;
			}
		}
		else {
			foreach (CameraFollow cf in followScripts) {
				cf.enabled = true;
			}
			
			foreach (FollowPlayer fp in followPlayerScripts) {
				fp.enabled = true;
			}
		}
	}

	void EnableMainFollow()
	{
		iTween.Stop(mainCamera);
		foreach (CameraFollow cf in followScripts) {
			if (cf.isMainCamera) {
				cf.enabled = true;
			}
		}
	}
	
	// Lerps the camera to the position.
	public void LerpMainCamera(Vector3 position, bool lerpCamera, float lerpTime) {
		// store the original position.
		if (!cameraMoved) {
			this.origpos = mainCamera.transform.position;
			cameraMoved = true;
		}		
		
		iTween.Stop(mainCamera);
		
		if (lerpCamera) {
			iTween.MoveTo(mainCamera, position, lerpTime);
		}
		else {
			mainCamera.transform.position = position;
		}
	}

	public void NewLevel()
	{
		// Reset the cameras so we dont have old camera references!
		followScripts.Clear();
		followPlayerScripts.Clear();

		//ReInit things for being in the new level. THis is gaurding books etc.
		this.newlevel = true;
	}
	
	// Saves the current game state.
	internal void Save() {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream f = File.Open(ShipController.control.savepath + "/StoryState.dat", FileMode.Create);
		
		LevelState[] levelStates = new LevelState[levelStory.Length];
		// store each level separately.
		for (int i = 0; i < levelStory.Length; i++) {
			levelStates[i] = new LevelState();
			LevelState levelState = levelStates[i];
			LevelStory ls = levelStory[i];
			
			// level tag.
			levelState.leveltag = ls.levelTag;
			
			// All the flags for the level.
			levelState.flags = new FlagState[ls.flags.Length];
			for (int x = 0; x < ls.flags.Length; x++) {
				levelState.flags[x] = new FlagState();
				levelState.flags[x].tag = ls.flags[x].tag;
				levelState.flags[x].state = ls.flags[x].set;
			}
		}
		
		bf.Serialize(f, levelStates);
		f.Flush();
		f.Close();
	}
	
	[System.Serializable]
	class LevelState {
		public string leveltag;
		public FlagState[] flags;
	}
	[System.Serializable]
	class FlagState {
		public string tag;
		public bool state;
	}

	// Only allows the story state types to be read back.
	sealed class StoryStateBinder : System.Runtime.Serialization.SerializationBinder {
		public override System.Type BindToType(string assemblyName, string typeName) {
			System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
			if (type == typeof(LevelState) || type == typeof(LevelState[]) ||
			    type == typeof(FlagState) || type == typeof(FlagState[])) {
				return type;
			}
			throw new System.Runtime.Serialization.SerializationException("Unexpected type in story state: " + typeName);
		}
	}

	// Loads the current game state.
    internal void Load() {
		if (File.Exists(ShipController.control.savepath + "/StoryState.dat"))
		{
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new StoryStateBinder();
			FileStream f = File.Open(ShipController.control.savepath + "/StoryState.dat", FileMode.Open);
			
			LevelState[] levelStates = null;
			try {
				levelStates = (LevelState[])bf.Deserialize(f);
			} catch (System.Exception) {
				levelStates = null;
			}
			
			f.Close();
			
			// If we found a savestate, load states from it.
			if (levelStates != null) {
				// Find the level
				for (int i = 0; i < levelStates.Length; i++) {
					for (int x = 0; x < levelStory.Length; x++) {
						if (levelStates[i].leveltag == levelStory[x].levelTag)
						{
							// Found the current level. Load the story flags.
							foreach (FlagState flags in levelStates[i].flags) {
								// Set the specific flag.
								foreach (StoryFlag curFlag in levelStory[x].flags) {
									if (flags.tag == curFlag.tag) {
										curFlag.set = flags.state;
										break;
									}
								}
							}
							break;
						}
						
					}
				}
			}
		}
    }
}
