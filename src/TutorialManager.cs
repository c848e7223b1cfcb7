/*
 * Runs per-level tutorials: it decides whether the current level has one, loads a table of slot
 * coordinates for each step, shows the step's localized text in the popup and animates a hand
 * sprite over the board. SetTutoPopup resets currentStep, loads allSteps and starts the hand.
 * CanSelectThisChip and IsThisTheTutorialCombo test input against the current step, and
 * TutoStepDone advances or closes the tutorial. Update moves the hand from posInit to posDest,
 * timed from animationStart: match, slide and same games loop a fade-move-fade cycle, while link
 * games walk the step's path through NextHandAnimStep.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
/// <summary>
/// Set by the first Awake; it stays null until one has run.
/// </summary>
static TutorialManager instance;
	public static TutorialManager Instance {
		get {
			return instance;
		}
	}

/// <summary>
/// A second manager destroys its object and itself, so Instance keeps pointing at the first one.
/// </summary>
void Awake()
{
    if (instance != null && instance != this) 
    {
        Destroy(this.gameObject);
        Destroy(this);
        return;
    }
    else 
    {
        instance = this;
    }
}

/// <summary>
/// Update animates only while both handVisible and handAnimated are true; TutoStepDone clears both
/// on the last step.
/// </summary>
bool handVisible = false;
bool handAnimated = false;
/// <summary>
/// Time.time when the current cycle or segment began; Update measures elapsed time from it.
/// </summary>
float animationStart;
/// <summary>
/// Seconds per animation unit: one fade or move phase in match-style games, or one path segment in
/// link games. Only StartMatchHandAnim in slide games changes it, so otherwise it keeps its last
/// value, initially 1.
/// </summary>
float animationspeed = 1;
/// <summary>
/// Index of the last point in the current step's path; NextHandAnimStep wraps before a segment
/// would start there.
/// </summary>
int animStepCount = 0;
int currentAnimStep;
Vector3 posInit;
Vector3 posDest;

public TutorialPopup tutoPopup;
/// <summary>
/// Match-style animation sets its SpriteRenderer colour, so the object needs one.
/// </summary>
public GameObject tutoHand;

/// <summary>
/// Level indices that have a tutorial outside match games, compared against currentLevelIdx in
/// HasTuto; Start may replace the list by game type and skin.
/// </summary>
List<int> tutosLevels = new List<int> ()
	{
	0,
	1,
	2,
	3,
	4,
	5,
	25,	
	};

/// <summary>
/// The slide and same checks run after the link branch, so whenever either flag is set, its list
/// wins. The Chip skin list equals the default.
/// </summary>
void Start()
{
	if (GameTypeManager.Instance.isLinkGame ())
	{
		if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Chip) 
		{
			tutosLevels = new List<int> ()
				{
				0,
				1,
				2,
				3,
				4,
				5,
				25,	
				};

		}
		else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine) 
		{
			tutosLevels = new List<int> ()
				{
				0,
				1,
				2,
				3,
				4,
				5,
				14	
				};

		}
		else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter) 
		{
			tutosLevels = new List<int> ()
				{
				0,
				1,
				2,
				3,
				4,
				5,
				14	
				};

		}

	}
	if (GameTypeManager.Instance.IsSlide == true) {
		tutosLevels = new List<int> ()
			{
			0,
			1,
			2,
			4	
			};
	
			
	}
	if (GameTypeManager.Instance.IsSame == true) {
		tutosLevels = new List<int> ()
			{
			0,
			1,
			2,
			3	
			};
	
			
	}
}

/// <summary>
/// Moves the hand each frame while it is visible and animated; with IsBlobPartyEaster2016 set, the
/// hand never moves.
/// </summary>
void Update()
{
    if (GameTypeManager.Instance.IsBlobPartyEaster2016)
        return;

    if (handVisible == true) {
		if (handAnimated == true) {
			// Progress in animation units: with animationspeed 2, four seconds after
			// animationStart gives 2.
			float timePassed = (Time.time - animationStart) / animationspeed;
			if (GameTypeManager.Instance.isMatchGame() == true || GameTypeManager.Instance.IsSlide == true || GameTypeManager.Instance.IsSame == true)
			{
				// Three-phase loop, for example: at timePassed 0.4 the hand fades in at the start
				// slot with alpha 0.4; at 1.5 it sits halfway to the destination; at 2.25 it fades
				// out at the destination with alpha 0.75.
				if (timePassed < 1) {
					tutoHand.transform.localPosition = Vector3.Lerp (posInit, posDest, 0);
					//fade in
					tutoHand.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, timePassed);
				} else if (timePassed < 2) {
					tutoHand.transform.localPosition = Vector3.Lerp (posInit, posDest, timePassed - 1);
				} else if (timePassed < 3) {
					tutoHand.transform.localPosition = Vector3.Lerp (posInit, posDest, 1);
					//fade out
					tutoHand.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 3 - timePassed);
				} else {
					// Past 3 units, resetting the clock restarts the cycle at the fade-in phase.
					animationStart = Time.time;
				}
			}
			else if (GameTypeManager.Instance.isLinkGame() == true)
			{
				// Vector3.Lerp clamps t to 1, so a late frame still lands on posDest before the
				// next segment starts.
				tutoHand.transform.localPosition = Vector3.Lerp (posInit, posDest, timePassed);
				if (timePassed >= 1)
				{
					NextHandAnimStep();
				}
			}


		}

	}
	
}

/// <summary>
/// Points the hand from one slot to another for a single move without reading allSteps. Both
/// coordinates go through FieldAssistant.main.GetSlot, so both slots must exist.
/// </summary>
public void StartMatchHandAnim(int fromX, int fromY, int toX, int toY)
{
	tutoHand.gameObject.SetActive (true);
	handVisible = true;
	Slot initSlot = FieldAssistant.main.GetSlot (fromX, fromY);
	Slot destSlot = FieldAssistant.main.GetSlot (toX, toY);
	tutoHand.transform.localPosition = initSlot.transform.localPosition;
	posInit = initSlot.transform.localPosition;
	posDest = destSlot.transform.localPosition;
	animationStart = Time.time;

	if (GameTypeManager.Instance.IsSlide == true) {
		// Slide games scale the time by Manhattan distance over 2: from (1,1) to (4,2) is 4 cells,
		// so each phase lasts 2 seconds.
		animationspeed = (Mathf.Abs (fromX - toX) + Mathf.Abs (fromY - toY))/2f;
	}

	handAnimated = true;

}

/// <summary>
/// Starts the hand on the first segment of the current step's path; allSteps must already hold an
/// entry at currentStep.
/// </summary>
public void StartHandAnim()
{
	tutoHand.gameObject.SetActive (true);
	handVisible = true;
	int[] currentStart = allSteps [this.currentStep] [0];
	int[] currentDest = allSteps [this.currentStep] [1];
	Slot initSlot = FieldAssistant.main.GetSlot (currentStart [0], currentStart [1]);
	Slot destSlot = FieldAssistant.main.GetSlot (currentDest [0], currentDest [1]);
	// A path of n points has n-1 segments; three points give animStepCount 2, with segments 0 to 1
	// and 1 to 2.
	animStepCount = allSteps [this.currentStep].Count -1;
	currentAnimStep = 0;
	tutoHand.transform.localPosition = initSlot.transform.localPosition;
	posInit = initSlot.transform.localPosition;
	posDest = destSlot.transform.localPosition;
	animationStart = Time.time;

	handAnimated = true;

}

/// <summary>
/// Moves the hand to the next segment of the path and loops back after the last one. With three
/// points, the segments go 0 to 1 and then 1 to 2; then currentAnimStep reaches 2 and resets to 0.
/// </summary>
public void NextHandAnimStep()
{
	currentAnimStep = currentAnimStep + 1;
	if (currentAnimStep >= animStepCount)
	{
		currentAnimStep = 0;
	}
	// currentAnimStep is below animStepCount here, so currentAnimStep + 1 is at most the last path
	// index.
	int[] pos1  = allSteps [this.currentStep] [currentAnimStep];
	int[] pos2  = allSteps [this.currentStep] [currentAnimStep + 1];
	Slot pos1Slot = FieldAssistant.main.GetSlot (pos1 [0], pos1 [1]);
	Slot pos2Slot = FieldAssistant.main.GetSlot (pos2 [0], pos2 [1]);
	tutoHand.transform.localPosition = pos1Slot.transform.localPosition;
	posInit = pos1Slot.transform.localPosition;
	posDest = pos2Slot.transform.localPosition;
	animationStart = Time.time;
	handAnimated = true;
}



/// <summary>
/// Reports whether the current level runs a tutorial. It returns false while
/// BadAssBot.ins.isBotActive or random is set. Match games qualify only at level index 0, and only
/// when IsBlobPartyEaster2016 is false.
/// </summary>
public bool HasTuto(){
	if (BadAssBot.ins.isBotActive || LevelsManagerPrefab.Instance.random)
		return false;
	if (GameTypeManager.Instance.isMatchGame ()) 
	{
		if (GameTypeManager.Instance.IsBlobPartyEaster2016)
			return false;
		if (GameManager.Instance.currentLevelIdx == 0) {
			
			return true;
		}
	} else {
		// Other game types need the level index in tutosLevels; slide and same games then always
		// qualify.
		if (tutosLevels.FindIndex (x => x == GameManager.Instance.currentLevelIdx) >= 0) {
			if (GameTypeManager.Instance.IsSlide == true) {
				return true;
			}
			if (GameTypeManager.Instance.IsSame == true) {
				return true;
			}
			// The rest qualify only while currentStep still indexes allSteps, so the result turns
			// false once every step is done.
			if(currentStep >= allSteps.Count)
				return false;
			return true;
		}
	}
	return false;
}

/// <summary>
/// Picks the localized text for level lvl and the current step from TextManager.translate. Level 0
/// has text for steps 0 and 1. Levels 1 to 5, 14 and 25 have text for step 0 only. Every other case
/// returns an empty string.
/// </summary>
public string GetTutorialStringForLevel(int lvl){
	
	if (lvl == 0 ) {
		if(currentStep ==0)
		return TextManager.translate ["res_tutoLinkCombo"];
		if(currentStep ==1)
			return TextManager.translate ["res_tutoLinkBigCombo"];
	}
	if (lvl == 1 ) {
		if (currentStep == 0) {
			// Gets a skin-specific word to replace the %1s placeholder; if no branch matches, it
			// stays empty and the placeholder is simply removed.
			string target = string.Empty;

			if (GameTypeManager.Instance.isLinkGame ()) {
				if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Chip ||
				    GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter) {
					target = TextManager.translate ["res_stones"];
				} else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine) {
					target = TextManager.translate ["res_stonesValentineConnect"];
				}
			} else if (GameTypeManager.Instance.isMatchGame ()) {
				target = TextManager.translate ["res_crates"];
			}

			return TextManager.translate ["res_tutoLinkStone"].Replace ("%1s", target);
		}
	}
	if (lvl == 2) {
		if(currentStep == 0)
		return TextManager.translate ["res_tutoLinkBlock"];}
	if (lvl == 3 ) {
		if(currentStep ==0)
		{
			string jelly = string.Empty;
			if (GameTypeManager.Instance.isLinkGame ())
			{
				jelly = TextManager.translate ["res_jellies"];
			}
			else if(GameTypeManager.Instance.isMatchGame())
			{
				jelly = TextManager.translate ["res_glasses"];
			}
			return TextManager.translate ["res_tutoLinkJelly"].Replace ("%1s", jelly);
		}
	}
	if (lvl == 4) {
		if (currentStep == 0) {
			return TextManager.translate ["res_tutoLinkIceCube"];
		}		
	}
	if(lvl == 5) {
		if (currentStep == 0) {
			string weed = string.Empty;
			if (GameTypeManager.Instance.isLinkGame ()) {
				if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Chip) {
					weed = TextManager.translate ["res_weeds"];
				} else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine) {
					weed = TextManager.translate ["res_weedsValentineConnect"];
				} else if (GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter) {
					weed = TextManager.translate ["res_weedsEasterConnect"];
				}
			} else if (GameTypeManager.Instance.isMatchGame ()) {
				weed = TextManager.translate ["res_viruses"];
			}

			return TextManager.translate ["res_tutoLinkWeed"].Replace("%1s", weed);
		}
		
	} 
	// Levels 14 and 25 share one text, and each ends one of the tutosLevels lists that Start can
	// pick.
	if(lvl == 25 || lvl == 14) {
		if (currentStep == 0) {
			return TextManager.translate ["res_tutoLinkBranch"];
		}		
	}
	return string.Empty;	
}

//define steps for all levels
public List<List<int[]>> GetAllStepForLevel(int lvl){
	// Each outer entry is one tutorial step, and each inner entry is an ordered {x, y} slot pair.
	// StartHandAnim and NextHandAnimStep animate through the pairs in order, and CanSelectThisChip
	// treats them as the allowed slots. Easter link games get their own layouts for levels 0, 1,
	// 2, 3 and 5.
	if (lvl == 0 ) 
	{
		// Easter link level 0 has three steps and the default has two; TutoStepDone hides the
		// popup when the third step begins.
		if (GameTypeManager.Instance.isLinkGame () && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{0,7},
					new int[2]{0,6},
					new int[2]{1,6},
				},
				new List<int[]>{
					new int[2]{1,5},
					new int[2]{2,6},
					new int[2]{3,6},
					new int[2]{4,6},
					new int[2]{5,7},
					new int[2]{6,6}
				},
				new List<int[]>{
					new int[2]{2,5},
					new int[2]{3,5},
					new int[2]{4,5},
					new int[2]{5,5},
					new int[2]{6,5},
					new int[2]{7,5}
				}
			};
		}
		else
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{0,0},
					new int[2]{0,1},
					new int[2]{1,2},
				},
				new List<int[]>{
					new int[2]{2,1},
					new int[2]{3,1},
					new int[2]{4,1},
					new int[2]{5,1},
					new int[2]{6,1},
					new int[2]{7,1}
				}
			};
		}
	}
	else if (lvl == 1 ) 
	{
		if (GameTypeManager.Instance.isLinkGame () && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{6,6},
					new int[2]{6,5},
					new int[2]{6,4},
					new int[2]{6,3},
					new int[2]{6,2},
					new int[2]{6,1},
					new int[2]{5,1},
					new int[2]{4,1},
					new int[2]{3,1}
				}
			};
		}
		else
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{5,4},
					new int[2]{6,3},
					new int[2]{7,3}
				}
			};

		}
	}
	else if (lvl == 2) 
	{
		if (GameTypeManager.Instance.isLinkGame () && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{1,1},
					new int[2]{2,1},
					new int[2]{3,1},
					new int[2]{4,1},
					new int[2]{5,1},
					new int[2]{6,1},
					new int[2]{6,2},
					new int[2]{6,3}
				}
			};
		}
		else
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{5,4},
					new int[2]{6,3},
					new int[2]{7,3}
				}
			};

		}
	}
	else if (lvl == 3) 
	{
		if (GameTypeManager.Instance.isLinkGame () && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{1,5},
					new int[2]{1,4},
					new int[2]{2,3},
					new int[2]{3,2},
					new int[2]{4,3},
					new int[2]{5,4}
				}
			};
		}
		else
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{2,1},
					new int[2]{3,1},
					new int[2]{4,1}
				}
			};
		}
	}
	else if (lvl == 4) 
	{
		return new List<List<int[]>>{
			new List<int[]>{
				new int[2]{4,0},
				new int[2]{4,1},
				new int[2]{4,2}
			}
		};
	}
	else if (lvl == 5)
	{
		if (GameTypeManager.Instance.isLinkGame () && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{3,1},
					new int[2]{4,1},
					new int[2]{5,2},
				}
			};
		}
		else
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{4,0},
					new int[2]{5,1},
					new int[2]{6,0}
				}
			};
		}
	}
	else if(lvl == 14) 
	{
		// Level 14 has tables only for Valentine and Easter link games; any other combination
		// reaches the null return.
		if (GameTypeManager.Instance.isLinkGame () && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Valentine)
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{4,4},
					new int[2]{4,5},
					new int[2]{5,6},
				}
			};
		}

		if (GameTypeManager.Instance.isLinkGame () && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter)
		{
			return new List<List<int[]>>{
				new List<int[]>{
					new int[2]{3,1},
					new int[2]{4,1},
					new int[2]{5,1},
				}
			};
		}
		
	}
	else if(lvl == 25) {
		return new List<List<int[]>>{
			new List<int[]>{
				new int[2]{2,0},
				new int[2]{2,1},
				new int[2]{3,1},
				new int[2]{4,1},
				new int[2]{5,1},
				new int[2]{5,0}
			}
		};
	} 
	// Levels without a table get null.
	return null;		

}

/// <summary>
/// Index into allSteps of the active step; it also selects the popup text.
/// </summary>
public int currentStep;

/// <summary>
/// Initial table, used until SetTutoPopup loads the current level's steps.
/// </summary>
List<List<int[]>> allSteps = new List<List<int[]>> {
	new List<int[]> {
		new int[2] { 0, 0 },
		new int[2] { 0, 1 },
		new int[2] { 1, 2 }
	}

};

/// <summary>
/// Linear scan of the current step's pairs: with {(0,0),(0,1),(1,2)}, (0,1) passes and (1,1) fails.
/// </summary>
public bool CanSelectThisChip(int x, int y){
	List<int[]> currentStepList = allSteps [currentStep];
	foreach (int[] checkedStep in currentStepList) {
		if (checkedStep [0] == x && checkedStep [1] == y) {
			return true;
		}
	}
	return false;
}

/// <summary>
/// Accepts a combo only if its length equals the step's point count and each of its chips sits on a
/// step slot. Order is not checked, so chips at (1,2), (0,0) and (0,1) match the step
/// {(0,0),(0,1),(1,2)}.
/// </summary>
public bool IsThisTheTutorialCombo(List<Chip> combo){
	List<int[]> currentStepList = allSteps [currentStep];
	if (combo.Count == currentStepList.Count) {
		foreach (Chip chip in combo) {
			if (!CanSelectThisChip (chip.parentSlot.slot.x, chip.parentSlot.slot.y)) {
				return false;
			}
		}
		return true;
	} else
		return false;

}

/// <summary>
/// Starts the tutorial for the current level. currentStep and allSteps are set first because the
/// text lookup and StartHandAnim both read them.
/// </summary>
public void SetTutoPopup(){
	currentStep = 0;
	allSteps = GetAllStepForLevel (GameManager.Instance.currentLevelIdx);
	tutoPopup.SetText (GetTutorialStringForLevel (GameManager.Instance.currentLevelIdx));
	UIServerNix.main.ShowPage ("TutorialPopup");
	GameManager.Instance.canMoveChip = true;
	StartHandAnim ();
}

/// <summary>
/// Tints chips on current-step slots opaque white and greys all others to half brightness; missing
/// slots and empty slots are skipped.
/// </summary>
public void hideUnavailableChips() {
	for (int i = 0; i < FieldAssistant.main.field.width; i++) {
		for (int j = 0; j < FieldAssistant.main.field.height; j++) {
			Slot slotIJ = FieldAssistant.main.GetSlot (i, j);
			if (slotIJ != null) {
				Chip chipIJ = slotIJ.GetChip ();
				if (chipIJ != null) {
					if (CanSelectThisChip (i, j) == true) {
						chipIJ.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
					} else {
						chipIJ.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, 1);			
					}
				}
			}
		}
	}
}

/// <summary>
/// Dims like hideUnavailableChips but keys on chip id, so only chips whose id equals selectedID
/// stay full white.
/// </summary>
public void hideOthersColors(int selectedID) {
	for (int i = 0; i < FieldAssistant.main.field.width; i++) {
		for (int j = 0; j < FieldAssistant.main.field.height; j++) {
			Slot slotIJ = FieldAssistant.main.GetSlot (i, j);
			if (slotIJ != null) {
				Chip chipIJ = slotIJ.GetChip ();
				if (chipIJ != null) {
					if (chipIJ.id == selectedID) {
						chipIJ.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
					} else {
						chipIJ.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, 1);			
					}
				}
			}
		}
	}
}

/// <summary>
/// Resets every chip's tint to opaque white, undoing either dimming method.
/// </summary>
public void UnHideAll() {
	for (int i = 0; i < FieldAssistant.main.field.width; i++) {
		for (int j = 0; j < FieldAssistant.main.field.height; j++) {
			Slot slotIJ = FieldAssistant.main.GetSlot (i, j);
			if (slotIJ != null) {
				Chip chipIJ = slotIJ.GetChip ();
				if (chipIJ != null) {
					chipIJ.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);
				}
			}
		}
	}
}

/// <summary>
/// Advances after the player completes a step. After the last step it hides the hand, stops
/// Update's animation and shows the GameUI page. Otherwise it sets the next text and, after 0.3
/// seconds, dims the board again and restarts the hand.
/// </summary>
public void TutoStepDone(){
	// Clears dimming before currentStep changes, because the allowed slots are about to change.
	UnHideAll ();
	currentStep = currentStep + 1;
	if (currentStep >= allSteps.Count) {
		tutoHand.SetActive (false);
		handVisible = false;
		handAnimated = false;
		UnHideAll ();
		UIServerNix.main.ShowPage ("GameUI");
	} else {
		tutoPopup.SetText (GetTutorialStringForLevel (GameManager.Instance.currentLevelIdx));
		// Invoke finds the method by its name string, so the string must match NextStepVisual
		// exactly.
		Invoke ("NextStepVisual", .3f);
	}
	// For Easter link level 0, step 2 has no text (GetTutorialStringForLevel returns empty), so
	// the popup page is hidden for it.
	if (GameTypeManager.Instance.isLinkGame () && GameTypeManager.Instance._skintype == GameTypeManager.GameSkinType.Easter && GameManager.Instance.currentLevelIdx == 0 && currentStep == 2) {
		UIServerNix.main.HidePageOver("TutorialPopup");
	}
}

/// <summary>
/// Runs after the Invoke delay, when currentStep already points at the new step.
/// </summary>
void NextStepVisual(){
	hideUnavailableChips ();
	StartHandAnim ();
}

}
