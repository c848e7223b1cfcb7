    /*
     * Shows only the booster buttons allowed for the current level. The (limitation, button) pairs
     * are collected once in Awake, and the matching buttons are re-shown every time the list is
     * enabled.
     */
    using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class BoosterList : MonoBehaviour {

    protected List<KeyValuePair<Limitation, Transform>> limitationPairs=new List<KeyValuePair<Limitation, Transform>>();
    protected virtual void Awake()
    {
        Initialize();
    }
    protected virtual void Initialize()
    {
        foreach (Transform child in transform)
        {
            BoosterButton button = child.GetComponent<BoosterButton>();
            // Every child must carry BoosterButton. A button listed under several limitations gets
            // one pair for each of them.
            foreach (Limitation limit in button.limitationMask)
                limitationPairs.Add(new KeyValuePair<Limitation, Transform>(limit, child));
        }
    }
    protected virtual void OnEnable()
    {
        Refresh();
    }

    protected virtual void Refresh()
    {
        if (LevelProfile.main == null)
            return;
        // Everything is hidden first, so a button stays hidden unless one of its pairs matches the
        // level's limitation. GridLayoutGroup then packs only the active buttons.
        foreach (Transform child in transform)
            child.gameObject.SetActive(false);
        foreach (KeyValuePair<Limitation, Transform> pair in limitationPairs)
            if (pair.Key == LevelProfile.main.limitation)
                pair.Value.gameObject.SetActive(true);
    }
}
