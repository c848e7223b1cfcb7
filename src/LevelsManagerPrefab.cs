/*
 * Holds the level list of the current game as a persistent singleton and serves read access to it,
 * star totals, and seeded procedural level generation. In Awake it keeps only the instance found
 * by FindObjectOfType, initialises GamePrefs, logs an error when the object's name does not match
 * the active game type, and unlocks level 0. randomLevel builds a LevelProfile from a seeded Rand.
 * Its helpers collect free cells and place every item twice, at x and width-1-x, so each level is
 * mirrored left to right.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml.Serialization;


public class LevelsManagerPrefab : MonoBehaviour
{

    public bool random;

    /// <summary>
    /// Linear congruential generator: the seed becomes seed*214013+2531011, masked to 31 bits, and
    /// bits 16-30 are returned, giving 0..32767. With seed 1: 1*214013+2531011 = 2745024, and
    /// 2745024 &gt;&gt; 16 = 41. The same seed always gives the same sequence.
    /// </summary>
    public class Rand
    {
        public Rand(int seed = 1) { _seed = seed; }
        public int Next() { return (int)((_seed = (_seed * 214013L + 2531011L) & 0x7fffffff) >> 16); }

        private long _seed;

    }


    // Singleton
    private static LevelsManagerPrefab instance = null;
    public static LevelsManagerPrefab Instance
    {
        get
        {
            if (instance == null)
            {
                // Lazy lookup, so Instance can be read before Awake. Awake compares itself against
                // it.
                instance = FindObjectOfType<LevelsManagerPrefab>();
            }
            return instance;
        }
    }

    private bool reloadlevelsstates = true;

    void Awake()
    {

        // Any object that FindObjectOfType did not return is destroyed, along with its GameObject.
        if (this != Instance)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        if (Application.isPlaying)
        {

            DontDestroyOnLoad(this);
        }



        if (Application.isPlaying)
        {
            // With this flag, GamePrefs is initialised with true on every Awake. Otherwise only
            // this object's first Awake passes true, and later ones pass false.
            if (GameTypeManager.Instance.IsBlobPartyEaster2016)
            {
                GamePrefs.Instance.Init(true);
            }
            else
            {
                GamePrefs.Instance.Init(reloadlevelsstates);
                reloadlevelsstates = false;
            }
        }

        // Each prefab name must match a game type and skin. A mismatch or an unknown name only
        // logs an error, and loading continues.
        switch (gameObject.name)
        {
            case "BlobPartyLevelsManagerPrefab":
                if (!GameTypeManager.Instance.isMatchGame() || GameTypeManager.Instance._skintype != GameTypeManager.GameSkinType.Normal)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            case "BlobPartyEASTER2016LevelsManagerPrefab":
                if (!GameTypeManager.Instance.IsBlobPartyEaster2016)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            case "FruitPartyLevelsManagerPrefab":
                if (!GameTypeManager.Instance.isMatchGame() || GameTypeManager.Instance._skintype != GameTypeManager.GameSkinType.Fruits)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            case "FruityConnectLevelsManagerPrefab":
                if (!GameTypeManager.Instance.isLinkGame() || GameTypeManager.Instance._skintype != GameTypeManager.GameSkinType.Normal)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            case "SlideSaintPatrickLevelsManagerPrefab":
                if (!GameTypeManager.Instance.IsSlide || GameTypeManager.Instance._skintype != GameTypeManager.GameSkinType.StPatrick)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            case "Slide3LevelsManagerPrefab":
                if (!GameTypeManager.Instance.IsSlide || GameTypeManager.Instance._skintype != GameTypeManager.GameSkinType.Normal)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            case "ValentineConnectLevelsManagerPrefab":
                if (!GameTypeManager.Instance.isLinkGame() || GameTypeManager.Instance._skintype != GameTypeManager.GameSkinType.Valentine)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            case "EasterConnectLevelsManagerPrefab":
                if (!GameTypeManager.Instance.isLinkGame() || GameTypeManager.Instance._skintype != GameTypeManager.GameSkinType.Easter)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            case "SameGameLevelsManagerPrefab":
                if (!GameTypeManager.Instance.IsSame)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            case "IceMatchLevelsManagerPrefab":

                if (!GameTypeManager.Instance.IsIceMatch)
                    Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;
            default:
                Debug.LogError("/!\\ /!\\ /!\\ BAD LevelPrefabObject !!! " + gameObject.name);
                break;

        }

        Debug.LogWarning("/!\\ /!\\ /!\\ loaded " + gameObject.name + " " + GameTypeManager.Instance._skintype);

        // Make the first level unlocked forever
        levels[0].Unlocked = true;
    }

    public int levelCount
    {
        get { return levels.Count; }
    }

    private static Dictionary<string, int> kj;

    public static LevelProfile randomLevel(int index, BadAssBot.enumProjects gameType)
    {
        // Sets the scale divisor: 150 for the three connect games, 120 for the two slide games,
        // 100 otherwise. Counts below are multiplied by 100/totalscore with integer division, so 7
        // becomes 7*100/150 = 4 for a connect game.
        int totalscore = gameType == BadAssBot.enumProjects.EasterConnect || gameType == BadAssBot.enumProjects.FruityConnect || gameType == BadAssBot.enumProjects.ValentineConnect ? 150 : (gameType == BadAssBot.enumProjects.SlideSaintPatrick || gameType == BadAssBot.enumProjects.Slide3 ? 120 : 100);

        // Seeding with the level index makes the grid layout repeatable for a given index. The
        // SameGame chip colours use UnityEngine.Random and are not repeatable.
        var r = new LevelsManagerPrefab.Rand(index);

        LevelProfile l = new LevelProfile();

        // Removes 0 to 12 mirrored pairs of slots.
        for (int i = r.Next() % 13; i > 0; i--)
            addRandomEmpty(l, r);

        // The result is discarded but still advances the sequence. Removing this call would change
        // every later draw and so every generated level.
        r.Next();
        int obstacle = r.Next() % 7;

        int extraObstacle = r.Next() % 5;

        // Cancels the extra obstacle when it repeats the main one: random blocks (1-3 with 1),
        // type-5 blocks (5 with 2), stones (4 with 4), and 0 with 3.
        if (obstacle > 0 && obstacle <= 3 && extraObstacle == 1)
            extraObstacle = 0;
        if (obstacle == 5 && extraObstacle == 2)
            extraObstacle = 0;
        if (obstacle == 0 && extraObstacle == 3)
            extraObstacle = 0;
        if (obstacle == 4 && extraObstacle == 4)
            extraObstacle = 0;


        if (extraObstacle == 1)
        {
            int extraCount = (3 + r.Next() % 5) * 100 / totalscore;
            for (int i = 0; i < extraCount; i++)
                addRandomBlock(l, r, 1);
        }
        else if (extraObstacle == 2)
        {
            int extraCount = (3 + r.Next() % 5) * 100 / totalscore;
            for (int i = 0; i < extraCount; i++)
                addRandomBlock(l, r, 5);
        }
        else if (extraObstacle == 3)
        {

        }
        else if (extraObstacle == 4)//много камней
        {
            int extraCount = (3 + r.Next() % 5) * 100 / totalscore;
            for (int i = 0; i < extraCount; i++)
                addRandomnStone(l, r);
        }

        int[] obstacleCountRange = { 1, 15, 15, 15, 8, 8 };
        // количество блоков
        int obstacleCount = obstacle == 6 ? 0 : (10 + r.Next() % obstacleCountRange[obstacle]) * 100 / totalscore;
        for (int i = 0; i < obstacleCount; i++)
        {
            // With obstacle 4 the count is spent on stones below, not blocks.
            if (obstacle != 4)
                addRandomBlock(l, r, obstacle);
        }

        // Jelly appears only when no main obstacle was placed, which is when obstacle is 6.
        int jellyCount = obstacleCount == 0 ? (10 + r.Next() % 10) * 100 / totalscore : 0;
        for (int i = 0; i < jellyCount; i++)
        {
            addRandomnjelly(l, r);
        }

        int stoneCount = obstacle == 4 ? obstacleCount : 0;
        for (int i = 0; i < stoneCount; i++)
            addRandomnStone(l, r);

        // About 7 draws in 10 (remainder 3..9) add weedCount type-4 blocks, none above row 4.
        if (r.Next() % 10 > 2)
        {
            int weedCount = (1 + r.Next() % 7) * 100 / totalscore;
            for (int i = 0; i < weedCount; i++)
                addRandomBlock(l, r, 4, 4);
        }

        int branchCount = obstacle == 5 ? obstacleCount : 0;
        int sugarDropCount = 0;

        // After this line the count is kept only for obstacles 1 to 3. Obstacle 0 places blocks
        // but falls through to the Color target.
        obstacleCount = obstacle >= 1 && obstacle <= 3 ? obstacleCount : 0;

        // в этом уровне цель: собрать блоки
        if (obstacleCount != 0)
            l.target = FieldTarget.Block;
        else if (jellyCount != 0)
            l.target = FieldTarget.Jelly;
        else if (stoneCount != 0)
            l.target = FieldTarget.Stone;
        else if (branchCount != 0)
            l.target = FieldTarget.Branch;
        else if (sugarDropCount != 0)
            l.target = FieldTarget.SugarDrop;
        else
        {
            l.target = FieldTarget.Color;
            // в этом уровне цель: собрать фигурки
            int n = 1 + r.Next() % Mathf.Min(4, l.chipCount);
            l.targetColorCount = n;
            int[] colors = { 0, 1, 2, 3, 4, 5, 6, 7 };
            for (int i = 0; i < n; i++)
            {
                int k = i + r.Next() % (l.chipCount - i);
                int color = colors[k];
                colors[k] = colors[i];
                colors[i] = color;
            }
            for (int i = 0; i < n; i++)
            {
                // For n = 2 and a draw of 3: 10 * (10 - 2 + 3) = 110 pieces.
                l.SetTargetCount(i, 10 * (10 - n + r.Next() % 5));
            }

        }

        if (gameType == BadAssBot.enumProjects.SameGame)
        {
            l.chipCount = 4;
            l.moveCount = 90;

            // The int Range excludes 4, so a, b, c and d fall in 1 to 3, with b different from a
            // and d different from c. The formula mod 4 plus 1 gives chip values 1 to 4 on every
            // existing slot.
            int a = UnityEngine.Random.Range(1, 4);
            int b = UnityEngine.Random.Range(1, 4);
            while (b == a)
                b = UnityEngine.Random.Range(1, 4);
            int c = UnityEngine.Random.Range(1, 4);
            int d = UnityEngine.Random.Range(1, 4);
            while (d == c)
                d = UnityEngine.Random.Range(1, 4);
            for (int j = 0; j < l.width; j++)
                for (int k = 0; k < l.height; k++)
                {
                    if (l.GetSlot(j, k))
                    {
                        l.SetChip(j, k, (j * a + k * b + j * j * c + k * k * d) % 4 + 1);
                    }
                }
        }
        return l;
    }
    [SerializeField]
    private List<LevelProfile> _levels = new List<LevelProfile>();
    /// <summary>
    /// Read-only view over the same list, not a copy. Its indexer returns the stored LevelProfile
    /// objects, so callers can still change their fields, as Awake does with Unlocked.
    /// </summary>
    public class FKList
    {
        private List<LevelProfile> _lst;
        public FKList(List<LevelProfile> _levels)
        {
            _lst = _levels;
        }
        public int Count { get { return _lst.Count; } }
        public LevelProfile this[int index] { get { return _lst[index]; } }
    }
    public FKList levels
    {
        // Each read allocates a new wrapper around _levels.
        get { return new FKList(_levels); }
    }


    /// <summary>
    /// For each row, records the x of its first slot in xofy, so every row must hold at least one
    /// slot. It then returns the rows whose first slot is not further right than the next row's,
    /// plus the last row.
    /// </summary>
    public static List<int> ypossibles(LevelProfile l, List<int> xofy)
    {

        for (int j = 0; j < l.height; j++)
        {
            int x = 0;
            while (!l.GetSlot(x, j))
                x++;
            xofy.Add(x);
        }
        List<int> res = new List<int>();
        for (int j = 0; j < l.height - 1; j++)
        {
            if (xofy[j] <= xofy[j + 1])
                res.Add(j);
        }
        res.Add(l.height - 1);
        return res;
    }

    /// <summary>
    /// Clears the leftmost slot of an eligible row and its mirror. Repeated calls trim row edges
    /// inward.
    /// </summary>
    private static void addRandomEmpty(LevelProfile l, LevelsManagerPrefab.Rand r)
    {
        var xofy = new List<int>();
        var ypos = ypossibles(l, xofy);
        int y = ypos[r.Next() % ypos.Count];
        l.SetSlot(xofy[y], y, false);
        l.SetSlot(l.width - 1 - xofy[y], y, false);
    }

    /// <summary>
    /// Collects cells from row minY down that have a slot and no block, chip, jelly or wall. lx and
    /// ly stay index-aligned.
    /// </summary>
    private static void getSlots(LevelProfile l, List<int> lx, List<int> ly, int minY = 0)
    {
        for (int j = 0; j < l.width; j++)
            for (int k = minY; k < l.height; k++)
            {
                if (l.GetSlot(j, k) &&
                            l.GetBlock(j, k) == 0 &&
                            l.GetChip(j, k) == 0 &&
                            l.GetJelly(j, k) == 0 &&
                            !l.GetWallH(j, k) &&
                            !l.GetWallV(j, k))
                {
                    lx.Add(j);
                    ly.Add(k);
                }
            }
    }

    private static void addRandomnjelly(LevelProfile l, LevelsManagerPrefab.Rand r)
    {
        var lx = new List<int>();
        var ly = new List<int>();
        getSlots(l, lx, ly);
        // случайным образом выбираем координаты
        int k = r.Next() % ly.Count;
        // Jelly level is 1 to 3, and the mirrored cell gets the same level.
        int j2 = 1 + r.Next() % 3;
        l.SetJelly(lx[k], ly[k], j2);
        l.SetJelly(l.width - 1 - lx[k], ly[k], j2);
    }

    private static void addRandomnStone(LevelProfile l, LevelsManagerPrefab.Rand r)
    {
        var lx = new List<int>();
        var ly = new List<int>();
        getSlots(l, lx, ly);
        // случайным образом выбираем координаты
        int k = r.Next() % ly.Count;
        // Sets chip value 9 on the cell and its mirror.
        l.SetChip(lx[k], ly[k], 9);
        l.SetChip(l.width - 1 - lx[k], ly[k], 9);
    }

    private static void addRandomBlock(LevelProfile l, LevelsManagerPrefab.Rand r, int blockType, int minY = 1)
    {
        // Types 0 to 3 are replaced by a random type 0 to 3. Other types such as 4 and 5 are kept.
        if (blockType >= 0 && blockType <= 3)
            blockType = r.Next() % 4;
        var lx = new List<int>();
        var ly = new List<int>();
        getSlots(l, lx, ly, minY);
        // случайным образом выбираем координаты
        int k = r.Next() % ly.Count;
        l.SetBlock(lx[k], ly[k], blockType);
        l.SetBlock(l.width - 1 - lx[k], ly[k], blockType);
    }

    /// <summary>
    /// Replaces the list reference. starsMaxAvailable, once read, keeps its cached value and does
    /// not follow the new list.
    /// </summary>
    public void setLevels(List<LevelProfile> l)
    {
        _levels = l;
    }

    public int levelByPack
    {
        get
        {
            // Reads the static instance rather than this object.
            return instance.levelCount;
        }
    }


    private int _levelByPack = 1000;

    public LevelProfile getLevelInfo(int idx)
    {
        // An idx at or beyond Count gets a new default LevelProfile. A negative idx passes this
        // test and the indexer throws.
        if (levels.Count > idx)
        {
            return levels[idx];
        }
        else
        {
            LevelProfile lp = new LevelProfile();

            return lp;
        }

    }

    private int _starsMaxAvailable = -1;
    public int starsMaxAvailable
    {
        get
        {
            if (_starsMaxAvailable == -1)
            {
                // Cached on first read as 3 stars per level, so 40 levels give 120.
                _starsMaxAvailable = 3 * instance.levelCount;
            }
            return _starsMaxAvailable;
        }
    }

    private int _starsTotal = -1;
    public int starsTotal
    {
        get
        {

            // Recomputed on every read, and only positive Stars are added.
            _starsTotal = 0;
            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].Stars > 0)
                {
                    _starsTotal += levels[i].Stars;
                }
            }
            return _starsTotal;
        }

    }

    public void KillMeIfIamFamous(bool forceKill = false)
    {
        // Destroys this object immediately when the flag is set or forceKill is true.
        if (GameTypeManager.Instance.IsBlobPartyEaster2016 || forceKill)
            DestroyImmediate(gameObject);
    }
}

/// <summary>
/// Serializable pack data. Unlocked defaults to true.
/// </summary>
[System.Serializable]
public class PackProfile
{
    public int packID;
    public int pack;
    public bool Unlocked = true;
}
