using System;
using UnityEngine;

// The look of one level pack's map (backgrounds, clouds, colours, margins) handed to NixLevelMapOptimizerV2.
[Serializable]
public class NixItemsForManager
{
	public enum enumSelectorType
	{
		Packs,
		Levels
	}

	public enumSelectorType selectorType = enumSelectorType.Levels;

	public GameObject[] prefabBackgrounds;

	public GameObject prefabCloud;

	public GameObject prefabBackgroundLast;

	public Color[] backColors;

	public Color[] cloudColors;

	public Material backgroundMaterial;

	public Material cloudMaterial;

	public int packAmount = 1;

	public float topMargin;

	public float bottomMargin;

	public int cloudsAmount;
}
