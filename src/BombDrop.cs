/*
 * Animates a bomb that grows in place, holds, then slides onto a board slot while shrinking, and
 * finally hides and destroys itself. SetBombDrop picks the sprite, tint, size and target from the
 * slot's chip, then StartBombDrop starts the clock that Update follows.
 */
using UnityEngine;


public class BombDrop : MonoBehaviour {

	public Color[] BombColors;
	public SpriteRenderer Srenderer;
	public Sprite SimplebombSprite;
	public Sprite crossBombSprite;
	public Sprite ColorBombSprite;
	public Sprite VerticalBombSprite;
	public Sprite HorizontalBombSprite;
	public Sprite[] ColorBombSprites;

	public enum bombDropType
	{
		simple,
		cross,
		color,
		vertical,
		horizontal
	}

	private float growDuration= 0.3f;
	private float moveDuration = 0.3f;
	private bool bombGrowing = false;
	private bool bombDropping = false;

	private Vector3 growTo;
	private Vector3 dropTo;
	private float startGrow;
	private float startDrop;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		if (bombGrowing) {
			// perct is elapsed time over the phase length. Growth lerps until perct reaches 1 (0.3
			// s), then the bomb holds at full size until perct reaches 1.5 (0.45 s) before
			// dropping.
			float perct = (Time.time - startGrow) / growDuration;
			if (perct <= 1)
			{
				transform.localScale = Vector3.Lerp(Vector3.zero, growTo, perct);
			}
			if (perct >= 1.5f)
			{
				startDrop = Time.time;
				bombGrowing = false;
				bombDropping = true;
			}
		}
		if (bombDropping) {
			float perct = (Time.time - startDrop) / moveDuration;
			// Moves from the local origin to the slot's localPosition, so it lands on the slot
			// only when both share a parent space.
			transform.localPosition = Vector3.Lerp(Vector3.zero, dropTo, perct);
			transform.localScale = Vector3.Lerp(growTo, new Vector3(0.3f, 0.3f, 1), perct);
			if (perct >= 1) {
				bombDropping = false;
				gameObject.SetActive(false);
				Destroy(gameObject, 1f);
			}
		}
	}

	public void SetBombDrop(Slot to, bombDropType type)
	{
		dropTo = to.transform.localPosition;
		// The chip's type name picks the colour-bomb sprite and the tint. A name outside the seven
		// listed leaves both unchanged.
		string colorName = FieldAssistant.main.chipTypes [to.GetChip ().id];
		switch (type) {
		case bombDropType.simple:
			growTo = new Vector3(1.5f, 1.5f, 1);
			Srenderer.sprite = SimplebombSprite;
			break;
		case bombDropType.cross:
			growTo = new Vector3(1.5f, 1.5f, 1);
			Srenderer.sprite = crossBombSprite;
			break;
		case bombDropType.color:
			growTo = new Vector3(1.5f, 1.5f, 1);
			// Names map to slots 0–6 in the order blue, green, orange, pink, purple, red, yellow,
			// so ColorBombSprites and BombColors need seven entries in that order.
			switch (colorName.ToLower())
			{
			case "blue":
				Srenderer.sprite = ColorBombSprites[0];
				break;
			case "green" :
				Srenderer.sprite = ColorBombSprites [1];
				break;
			case "orange" :
				Srenderer.sprite = ColorBombSprites [2];
				break;
			case "pink" :
				Srenderer.sprite = ColorBombSprites [3];
				break;
			case "purple" :
				Srenderer.sprite = ColorBombSprites [4];
				break;
			case "red" :
				Srenderer.sprite = ColorBombSprites [5];
				break;
			case "yellow" :
				Srenderer.sprite = ColorBombSprites [6];
				break;
			}
			break;
		case bombDropType.vertical:
			// Line bombs grow to a narrow shape: 0.8 wide by 1 tall for vertical, swapped for
			// horizontal.
			growTo = new Vector3(0.8f, 1f, 1);
			Srenderer.sprite = VerticalBombSprite;
			break;
		case bombDropType.horizontal:
			growTo = new Vector3(1f, 0.8f, 1);
			Srenderer.sprite = HorizontalBombSprite;
			break;
		}



		switch (colorName.ToLower()) {
		
		case "blue":
			Srenderer.color = BombColors [0];
			break;
		case "green" :
			Srenderer.color = BombColors [1];
			break;
		case "orange" :
			Srenderer.color = BombColors [2];
			break;
		case "pink" :
			Srenderer.color = BombColors [3];
			break;
		case "purple" :
			Srenderer.color = BombColors [4];
			break;
		case "red" :
			Srenderer.color = BombColors [5];
			break;
		case "yellow" :
			Srenderer.color = BombColors [6];
			break;
		}
	}

	public void StartBombDrop()
	{
		startGrow = Time.time;
		bombGrowing = true;
	}
}
