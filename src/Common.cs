/*
 * Static helpers used across the game: pool parenting, destroying children, zero-padded numbers,
 * tablet checks from screen DPI, array shuffling and copying, rounding, colour blending, time
 * formatting and enum handling. Page-back navigation and the last-unlocked-level lookup read the
 * shared UIServerNix.main and LevelsManagerPrefab.Instance objects, so those must exist before
 * these helpers are called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public static class Common {

    public static GameObject poolRoot;

    public static void ParentToPoolRoot(GameObject go)
    {
        // The pool root is cached. An existing scene object named PoolRoot is reused before a new
        // one is created, and after a scene change the destroyed cache compares equal to null, so
        // the lookup runs again.
        if (poolRoot == null)
        {
            poolRoot = GameObject.Find("PoolRoot");
            if (poolRoot == null)
            {
                poolRoot = new GameObject("PoolRoot"); //Create the GameObject
            }
        }
        go.transform.SetParent(poolRoot.transform);
    }

    public static void killGameObjectChildren(GameObject parent)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in parent.transform) children.Add(child.gameObject);
        // Children are gathered into a list first and destroyed afterwards; Destroy is deferred to
        // the end of the frame, so they still exist for the rest of this frame.
        children.ForEach(child => GameObject.Destroy(child));
    }

    public static string int2String00(int num)
    {
        if(num > 99)
        {
            return num.ToString();
        }
        // For 0 to 99, pads on the left up to the pattern length: 7 gives 07 and 42 stays 42;
        // int2String000 likewise turns 5 into 005.
        string pattern = "00";
        string ret = num + "";
        return pattern.Substring(0, pattern.Length - ret.Length) + ret;
            
    }

    public static string int2String000(int num)
    {
        if (num > 999)
        {
            return num.ToString();
        }
        string pattern = "000";
        string ret = num + "";
        return pattern.Substring(0, pattern.Length - ret.Length) + ret;
    }

    public static string int2String0000(int num)
    {
        if (num > 9999)
        {
            return num.ToString();
        }
        string pattern = "0000";
        string ret = num + "";
        return pattern.Substring(0, pattern.Length - ret.Length) + ret;
    }

    public static bool isTablet()
    {
        try
        {
            // Unity reports dpi 0 when it cannot tell, and this returns false instead of dividing
            // by it.
            if (Screen.dpi == 0)
                return false;
            // Screen size in inches is pixels over dpi, and a diagonal of 6 inches or more counts
            // as a tablet. Example: 1080x1920 at 420 dpi is about 2.6 by 4.6 inches, a diagonal of
            // about 5.2, so not a tablet.
            float width_in = Screen.width / Screen.dpi;
            float height_in = Screen.height / Screen.dpi;
            double diag_in = Mathf.Sqrt(width_in * width_in + height_in * height_in);
            return diag_in >= 6;
        }
        catch (Exception e)
        {
            return false;
        }
    }

    private static float tabletMoPubSize = 728;

    public static bool isTabletMoPub()
    {
        try
        {
            if (Screen.dpi == 0)
                return false;
            // The shorter screen side must reach 728 scaled by dpi/160; at 320 dpi that is 1456
            // pixels.
            float minimalSize = Mathf.Min(Screen.width, Screen.height);
            float scaleFactor = Screen.dpi / 160;
            return minimalSize >= tabletMoPubSize * scaleFactor;
        }
        catch (Exception e)
        {
            return false;
        }
    }

    public static void shuffleMe<T>(this T[] tab)
    {
        // Fisher-Yates shuffle in place: each slot swaps with a random slot from itself to the end
        // (the int Range excludes the max), so every order is equally likely.
        for (int i = 0; i < tab.Length; i++)
        {
            int j = UnityEngine.Random.Range(i, tab.Length);
            T tmp = tab[i];
            tab[i] = tab[j];
            tab[j] = tmp;
        }
    }

    public static T[] shuffleClone<T>(this T[] tab)
    {
        // Copies through a List so the caller's array keeps its order; the elements themselves are
        // not cloned.
        T[] clone = new List<T>(tab).ToArray();
        shuffleMe(clone);
        return clone;
    }

    public static T[] CloneMe<T>(this T[] tab)
    {
        T[] clone = new List<T>(tab).ToArray();
        return clone;
    }

    public static int RoundTenDown(int toRound)
    {
        // Subtracts the remainder: 1237 gives 1230. C# % keeps the sign, so -17 gives -10.
        return toRound - (toRound % 10);
    }
    public static int RoundTenUp(int toRound)
    {
        // Adds what is missing to reach the next multiple: 1231 gives 1240, and exact multiples
        // come back unchanged.
        return toRound % 10 == 0 ? toRound : 10 - (toRound % 10) + toRound;
    }

    public static int RoundHundredDown(int toRound)
    {
    	return toRound - (toRound % 100);
    }
    public static int RoundHundredUp(int toRound)
    {
        return toRound % 100 == 0 ? toRound : 100 - (toRound % 100) + toRound;
    }

    public static Color Interpolate(this Color source, Color target, double percent)
    {
        float r = (float)(source.r + (target.r - source.r) * percent);
        float g = (float)(source.g + (target.g - source.g) * percent);
        float b = (float)(source.b + (target.b - source.b) * percent);
        return new Color(r, g, b);
    }
    public static IList<T> Swap<T>(this IList<T> list, int indexA, int indexB)
    {
        T tmp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = tmp;
        return list;
    }

    public static Color getGreenToRedGradientByValue(float currentValue, float maxValue)
    {
        // ratio is 1 at 0 and 0 at maxValue, and the channels are doubled. So 0 gives red 2 and
        // green 0, maxValue gives red 0 and green 2, and the midpoint gives 1 and 1.
        float ratio = 1.0f - (currentValue / maxValue);
        return new Color(2.0f * (ratio), 2.0f * (1.0f - ratio), 0, 1);
    }

    public static Color GetTrafficLightColor(float pCurrentValue, float pMaxValue)
    {
        return GetTrafficLightColor(pCurrentValue, pMaxValue, 2, true);
    }

    public static Color GetTrafficLightColor(float pCurrentValue, float pMaxValue, float pScale, bool pReverse)
    {
        float ratio;
        // With pReverse (the default overload), low values come out red and high values green;
        // without it the mapping flips.
        if (pReverse) ratio = (1 - ((pCurrentValue) / (pMaxValue)))*(1);
        else ratio = ((pCurrentValue) / (pMaxValue)) * (1);
        return new Color(pScale * (ratio), pScale * (1 - ratio), 0, 1);
    }

    public static Color ColorInterpolate(Color color1, Color color2, float fraction)
    {
        float r = ColorInterpolate(color1.r, color2.r, fraction);
        float g = ColorInterpolate(color1.g, color2.g, fraction);
        float b = ColorInterpolate(color1.b, color2.b, fraction);
        // Abs keeps the channels non-negative when fraction lies outside 0 to 1.
        return new Color(Mathf.Abs(r), Mathf.Abs(g), Mathf.Abs(b));
    }

    public static float ColorInterpolate(float d1, float d2, float fraction)
    {
        return d1 + (d2 - d1) * fraction;
    }

    public static string FormatSeconds(float elapsed, bool withMilisec)
    {
        // Works in whole hundredths: 125.678 seconds gives 12567, shown as 02:05.67; minutes are
        // not capped at 59.
        int totalHundredths = (int)(elapsed * 100.00f);
        int minutes = totalHundredths / (60 * 100);
        int seconds = (totalHundredths % (60 * 100)) / 100;
        int hundredths = (totalHundredths % 100);
        if (withMilisec)
        {
            return String.Format("{0:00}:{1:00}.{2:00}", minutes, seconds, hundredths);
        }
        return String.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public static T ToEnum<T>(this string value, bool ignoreCase = true)
    {
        // Enum.Parse throws on names that T does not define; case is ignored unless ignoreCase is
        // false.
        return (T)System.Enum.Parse(typeof(T), value, ignoreCase);
    }

    public static void goBackToPreviousPageIfAvailable()
    {
        // goBackToPage holds a comma-separated stack of page names; the first is shown and the
        // rest is stored back. Example: A,B,C shows A and leaves B,C. A single name is shown and
        // the field is cleared, and an empty field shows defaultPage.
        if (UIServerNix.main.goBackToPage != string.Empty)
        {
            string[] pages = UIServerNix.main.goBackToPage.Split(",".ToCharArray());
            if (pages.Length == 1)
            {
                UIServerNix.main.ShowPage(UIServerNix.main.goBackToPage);
                UIServerNix.main.goBackToPage = string.Empty;
            }
            else
            {
                string otherPageToAdd = string.Empty;
                for (int i = 1; i < pages.Length; i++)
                {
                    if (i > 1) otherPageToAdd += ",";
                    otherPageToAdd += pages[i];
                }
                UIServerNix.main.ShowPage(pages[0]);
                UIServerNix.main.goBackToPage = otherPageToAdd;
            }

        }
        else
        {
            
            UIServerNix.main.ShowPage(UIServerNix.main.defaultPage);
        }
    }
    
    public static int getLastUnlockedLevelIndex()
    {
        int nbLevels = -1;
        int lastUnlocked = -1;

        // nbLevels always equals i, so this returns the highest index whose level is unlocked, or
        // -1 when none is.
        for (int i = 0; i < LevelsManagerPrefab.Instance.levels.Count; i++)
        {
            nbLevels++;
            int idx = nbLevels;
            if (LevelsManagerPrefab.Instance.getLevelInfo(idx).Unlocked && idx > lastUnlocked)
            {
                lastUnlocked = idx;
            }
        }
        return lastUnlocked;
    }

    public static IOrderedEnumerable<TEnum> Sort<TEnum>()
    {
        // Enum values ordered by their names, not by their numeric values.
        return ((TEnum[])Enum.GetValues(typeof(TEnum))).OrderBy(x => x.ToString());
    }

}
