/*
 * Keeps a single instance of the level-select screen. On request it fills a grid with one button
 * per level from LevelsManagerPrefab, passing each button its index, unlock state and star count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelector : MonoBehaviour {
    public GridLayoutGroup grid;
    public GameObject prefabLevelButton;

    private static LevelSelector instance = null;
    public static LevelSelector Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
        }
    }

    void Start () {
	}
	
	void Update () {
	
	}

   /// <summary>
   /// Appends buttons without clearing the grid, so a second call adds a duplicate set.
   /// </summary>
   public void loadButtonsLevels()
   {

       for (int i = 0; i < LevelsManagerPrefab.Instance.levels.Count; i++)
       {
           GameObject btnlevel =  GameObject.Instantiate(prefabLevelButton);
           btnlevel.transform.SetParent(grid.transform);
           // SetParent keeps the world scale by default, so the local scale is reset to 1 to stop
           // the grid's scale from shrinking or stretching buttons.
           btnlevel.transform.localScale = new Vector3(1, 1, 1);
           btnlevel.GetComponent<BtnLevel2>().setLevel(i,LevelsManagerPrefab.Instance.levels[i].Unlocked,LevelsManagerPrefab.Instance.levels[i].Stars );
       }
   }
}
