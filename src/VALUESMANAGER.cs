/*
 * This scene object holds shared game state: chip selection, super bomb target lists, link
 * objects, previous chips, booster choices and bonus use counters. Other classes reach it through
 * Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class VALUESMANAGER : MonoBehaviour
{
    static VALUESMANAGER instance = null;
    /// <summary>
    /// On first use, Instance looks up an object in the scene; it stays null if the scene has none.
    /// </summary>
    public static VALUESMANAGER Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<VALUESMANAGER>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // A second copy destroys itself and its GameObject, keeping the first registered instance.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    public int SelectedColor = -1;
    public List<Chip> SelectedChips = new List<Chip>();

    public List<Chip> SuperBombDestroyChip = new List<Chip>();
    public List<Slot> SuperBombDestroyBlock = new List<Slot>();
    public List<Slot> SuperBombDestroyJelly = new List<Slot>();

    public List<GameObject> allLinks = new List<GameObject>();

    public GameObject LinkPrefab;

    public Chip secondPreviousChip;
    public Chip previousChip;

    // for goal popup
    public bool MoveBoostActivated = false;
    public bool ColorBoostActivated = false;
    public bool MadBomberActivated = false;

    /// <summary>
    /// LinkGoalPopup sets these flags on closing to record which booster it applied.
    /// </summary>
    public bool usedMoveBoost = false;
    public bool usedColorBoost = false;
    public bool usedBombBoost = false;

    public int usedBombBonus = 0;
    public int usedCutBonus = 0;
    public int usedSwitchBonus = 0;
    public int usedShakeBonus = 0;
    public int usedMagicFingerBonus = 0;

}
