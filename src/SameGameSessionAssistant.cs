using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SameGameSessionAssistant : SessionAssistant
{
	public class SameGameMove
	{
		public HashSet<Chip> flashed;

		public float score;

		public SameGameMove(int x, int y)
		{
			flashed = new HashSet<Chip>();
			Slot slot = FieldAssistant.main.GetSlot(x, y);
			if (slot != null)
			{
				Chip chip = slot.GetChip();
				if (chip != null)
				{
					check(x, y, chip.id);
				}
			}
		}

		public bool valid
		{
			get
			{
				if (flashed == null)
				{
					return false;
				}
				if (flashed.Count < 2)
				{
					return false;
				}
				return true;
			}
		}

		private void check(int x, int y, int color)
		{
			if (x < 0 || y < 0 || x >= LevelProfile.main.width || y >= LevelProfile.main.height)
			{
				return;
			}
			Slot slot = FieldAssistant.main.GetSlot(x, y);
			if (!(slot == null))
			{
				Chip chip = slot.GetChip();
				if (!(chip == null) && !flashed.Contains(chip) && chip.id == color)
				{
					flashed.Add(chip);
					int[] array = new int[4] { -1, 1, 0, 0 };
					int[] array2 = new int[4] { 0, 0, -1, 1 };
					for (int i = 0; i < 4; i++)
					{
						check(x + array[i], y + array2[i], color);
					}
				}
			}
		}

		public void flash()
		{
			HashSet<Chip>.Enumerator enumerator = flashed.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Chip current = enumerator.Current;
				current.Flashing(SessionAssistant.main.eventCount);
			}
		}

		public void apply()
		{
			int count = flashed.Count;
			HashSet<Chip>.Enumerator enumerator = flashed.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Chip current = enumerator.Current;
				Slot slot = current.parentSlot.slot;
				current.SetScore(flashed.Count);
				if (!slot.GetBlock())
				{
					FieldAssistant.main.BlockCrush(slot.x, slot.y, true);
				}
				if ((bool)slot.GetJelly())
				{
					FieldAssistant.main.JellyCrush(slot.x, slot.y);
				}
				current.DestroyChip();
			}
			int num = count / 5;
			for (int i = 0; i < num; i++)
			{
				int num2 = UnityEngine.Random.Range(0, 9);
				if (num2 == 0 || num2 == 1 || num2 == 2 || num2 == 3)
				{
					FieldAssistant.main.AddPowerup(Powerup.SimpleBomb);
				}
				else if (num2 == 4 || num2 == 5 || num2 == 6)
				{
					FieldAssistant.main.AddPowerup(Powerup.CrossBomb);
				}
				else if (num2 == 7 || num2 == 8)
				{
					FieldAssistant.main.AddPowerup(Powerup.ColorBomb);
				}
			}
		}
	}

	private FieldTarget _sessionType;

	public SameGameSessionAssistant.SameGameMove tutorialSameMove;

	public static SameGameSessionAssistant mainSame => (SameGameSessionAssistant)main;

	protected override IEnumerator BurnLastMovesToPowerups()
	{
		yield return StartCoroutine(CollapseAllPowerups());
		MoveLeftBeforeParty = movesCount;
		int newBombs = 0;
		switch (LevelProfile.main.limitation)
		{
		case Limitation.Moves:
			newBombs = movesCount;
			break;
		case Limitation.Time:
			newBombs = Mathf.CeilToInt(timeLeft);
			break;
		}
		if (GameManager.Instance.currentLevelIdx < 5)
		{
			while (newBombs != 0)
			{
				newBombs--;
				movesCount--;
				timeLeft -= 1f;
				switch (UnityEngine.Random.Range(0, 2))
				{
				case 0:
					FieldAssistant.main.AddPowerup(Powerup.SimpleBomb, true);
					break;
				case 1:
					FieldAssistant.main.AddPowerup(Powerup.CrossBomb, true);
					break;
				}
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(CollapseAllPowerups());
		}
		else
		{
			IEnumerator enumerator = base.BurnLastMovesToPowerups();
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				yield return current;
			}
		}
	}

	public FieldTarget sessionType => _sessionType;

	public override void StartSession(FieldTarget sessionType, Limitation limitationType)
	{
		_sessionType = sessionType;
		base.StartSession(sessionType, limitationType);
		if (TutorialManager.Instance.HasTuto())
		{
			GameManager.Instance.BottomBarButtonGrayNow();
		}
		else
		{
			GameManager.Instance.BottomBarButtonUNGrayNow();
		}
	}

	protected override IEnumerator FindingSolutionsRoutine()
	{
		yield return 1;
	}

	protected override void Awake()
	{
		base.Awake();
	}

	public override bool CanIMatch()
	{
		if (base.CanIMatch() && !(ControlAssistant.main.pressedChip != null))
		{
			return true;
		}
		return false;
	}

	public static bool isColor(Chip c)
	{
		if (!c)
		{
			return false;
		}
		if (c.id == -1)
		{
			return false;
		}
		return true;
	}

	private IEnumerable<SameGameMove> FindMovesSame(bool computeBomb)
	{
		int width = LevelProfile.main.width;
		int height = LevelProfile.main.height;
		HashSet<Chip> hashSet = new HashSet<Chip>();
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				Slot slot = FieldAssistant.main.GetSlot(i, j);
				if (!slot)
				{
					continue;
				}
				Chip chip = slot.GetChip();
				if (!chip || chip.id == -1 || hashSet.Contains(chip))
				{
					continue;
				}
				SameGameMove smg = new SameGameMove(i, j);
				if (!smg.valid)
				{
					continue;
				}
				foreach (Chip item in smg.flashed)
				{
					hashSet.Add(item);
				}
				yield return smg;
			}
		}
	}

	public int checkSlideAligns(SameGameMove m, Chip[] chips)
	{
		int num = 0;
		for (int i = 1; i < chips.Length - 1; i++)
		{
			if ((bool)chips[i] && (bool)chips[i - 1] && (bool)chips[i + 1] && chips[i].id == chips[i - 1].id && chips[i].id == chips[i + 1].id)
			{
				for (int j = -1; j <= 1; j++)
				{
					if (!m.flashed.Contains(chips[i + j]))
					{
						m.flashed.Add(chips[i + j]);
						num++;
					}
				}
			}
		}
		return num;
	}

	private void SelectBestBotPlay(List<SameGameMove> moves)
	{
		BotPlayThatMovePlease(SameGameBot.Select(moves));
	}

	private void BotPlayThatMovePlease(SameGameMove move)
	{
		if (move == null || move.flashed.Count <= 1)
		{
			SessionAssistant.main.EventCounter();
			return;
		}
		Debug.Log("move.flashed=" + move.flashed.Count + " -- " + SessionAssistant.main.movesCount);
		SessionAssistant.main.EventCounter();
		SessionAssistant.main.swapEvent++;
		SessionAssistant.main.movesCount--;
		SessionAssistant.main.firstChipGeneration = false;
		BadAssBot.ins.SetMoveUsed();
		move.apply();
	}

	protected override bool ShowHint()
	{
		if (!isPlaying)
		{
			return false;
		}
		if (BadAssBot.ins.isBotActive)
		{
			if (SessionAssistant.main.movesCount <= 0)
			{
				return false;
			}
			if (SessionAssistant.main.gravity > 0)
			{
				return false;
			}
			if (SessionAssistant.main.animate > 0)
			{
				return false;
			}
			if (_sessionType == FieldTarget.Color)
			{
				if (SessionAssistant.main.reachedTheTarget && score >= LevelProfile.main.thirdStarScore)
				{
					return false;
				}
			}
			else if (SessionAssistant.main.reachedTheTarget)
			{
				return false;
			}
			if (SessionAssistant.main.isBurningEndLevel)
			{
				return false;
			}
		}
		IEnumerable<SameGameMove> enumerable = FindMovesSame(BadAssBot.ins.isBotActive);
		if (BadAssBot.ins.isBotActive)
		{
			List<SameGameMove> list = new List<SameGameMove>();
			list.AddRange(enumerable);
			list.Sort(((SameGameMove a, SameGameMove b) => b.score.CompareTo(a.score)));
			SelectBestBotPlay(list);
		}
		else if (tutorialSameMove == null)
		{
			List<SameGameMove> list2 = new List<SameGameMove>();
			using IEnumerator<SameGameMove> enumerator2 = enumerable.GetEnumerator();
			for (int i = 0; i < 3 && enumerator2.MoveNext(); i++)
			{
				list2.Add(enumerator2.Current);
			}
			if (list2.Count != 0)
			{
				list2[UnityEngine.Random.Range(0, list2.Count)].flash();
			}
		}
		return true;
	}

	public bool canMove
	{
		get
		{
			IEnumerable<SameGameMove> enumerable = FindMovesSame(computeBomb: false);
			using IEnumerator<SameGameMove> enumerator = enumerable.GetEnumerator();
			if (enumerator.MoveNext())
			{
				return true;
			}
			return false;
		}
	}

	public override IEnumerator Shuffle(bool force)
	{
		if (canMove && !force)
		{
			yield break;
		}
		if (!isPlaying)
		{
			yield break;
		}
		Debug.Log("shuffle " + force + " " + canMove);
		GameManager.Instance.canMoveChip = false;
		if (!BadAssBot.ins.isBotActive)
		{
			if (force)
			{
				GlobalManager.Instance.DialogMessagePopupText = string.Empty;
			}
			else
			{
				GlobalManager.Instance.DialogMessagePopupText = "No more matches";
			}
			AudioAssistant.Shot("shuffleIntro");
			UIServerNix.main.ShowPageOver("Shuffle");
			yield return new WaitForSeconds(1.5f);
			UIServerNix.main.HidePageOver("Shuffle");
			yield return new WaitForSeconds(0.7f);
		}
		else
		{
			yield return new WaitForSeconds(2f);
		}
		AudioAssistant.Shot("shuffleExit");
		SessionAssistant.main.shuffleCount++;
		GameManager.Instance.ShuffleShow();
		isPlaying = false;
		Slot[] slots = UnityEngine.Object.FindObjectsOfType<Slot>();
		Dictionary<Slot, Vector3> positions = new Dictionary<Slot, Vector3>();
		Slot[] array = slots;
		foreach (Slot key in array)
		{
			positions.Add(key, key.transform.position);
		}
		float num = 0f;
		while (num < 1f)
		{
			num += Time.unscaledDeltaTime * 3f;
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].transform.position = Vector3.Lerp(positions[slots[i]], Vector3.zero, num);
			}
			yield return 0;
		}
		int itrn = 0;
		bool c = canMove;
		while (force || !c)
		{
			if (itrn > 150)
			{
				if (!c)
				{
					ShowLosePopup();
					GameManager.Instance.ShuffleHide();
					GameManager.Instance.canMoveChip = true;
					yield break;
				}
				break;
			}
			force = false;
			EventCounter();
			SlotForChip[] array2 = UnityEngine.Object.FindObjectsOfType<SlotForChip>();
			for (int j = 0; j < array2.Length; j++)
			{
				int num2 = UnityEngine.Random.Range(j, array2.Length);
				if (num2 == j)
				{
					continue;
				}
				if (!array2[j].chip || !array2[num2].chip)
				{
					continue;
				}
				if (array2[j].chip.chipType == "SugarChip" || array2[num2].chip.chipType == "SugarChip")
				{
					continue;
				}
				if (array2[j].chip.chipType == "SimpleChip" && (bool)array2[j].chip.GetComponent<StoneChip>())
				{
					continue;
				}
				if (array2[j].chip.chipType == "SimpleChip" && FieldAssistant.main.IsThisAStone(array2[j].slot.x, array2[j].slot.y) || array2[num2].chip.chipType == "SimpleChip" && FieldAssistant.main.IsThisAStone(array2[num2].slot.x, array2[num2].slot.y))
				{
					continue;
				}
				AnimationAssistant.main.SwapTwoItemNow(array2[j].chip, array2[num2].chip);
			}
			yield return 0;
			c = canMove;
			Debug.Log("canMove = " + c);
			itrn++;
			yield return 0;
		}
		GameManager.Instance.ShuffleHide();
		num = 0f;
		while (num < 1f)
		{
			num += Time.unscaledDeltaTime * 3f;
			for (int i = 0; i < slots.Length; i++)
			{
				slots[i].transform.position = Vector3.Lerp(Vector3.zero, positions[slots[i]], num);
			}
			yield return 0;
		}
		isPlaying = true;
		GameManager.Instance.canMoveChip = true;
	}

	public void BlockAllButMove(SameGameMove _move)
	{
		if (_move == null)
		{
			return;
		}
		tutorialSameMove = _move;
		List<Chip> list = new List<Chip>();
		List<Chip> list2 = new List<Chip>();
		Chip chip = null;
		for (int i = 0; i < FieldAssistant.main.field.width; i++)
		{
			for (int j = 0; j < FieldAssistant.main.field.height; j++)
			{
				Slot slot = FieldAssistant.main.GetSlot(i, j);
				if (!slot)
				{
					continue;
				}
				Chip chip2 = slot.GetChip();
				if (!chip2)
				{
					continue;
				}
				if (_move.flashed.Contains(chip2))
				{
					chip = chip2;
					list.Add(chip2);
				}
				else
				{
					list2.Add(chip2);
				}
			}
		}
		foreach (Chip item in list)
		{
			item.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
		}
		foreach (Chip item2 in list2)
		{
			item2.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
		eventCount++;
		TutorialManager.Instance.StartMatchHandAnim(chip.parentSlot.slot.x, chip.parentSlot.slot.y, chip.parentSlot.slot.x, chip.parentSlot.slot.y);
	}

	public SameGameMove GetTutorialMoveSame()
	{
		List<SameGameMove> list = new List<SameGameMove>(FindMovesSame(computeBomb: true));
		list.Sort(((SameGameMove a, SameGameMove b) => b.score.CompareTo(a.score)));
		return SameGameBot.Select(list);
	}
}
