/*
 * Marker component; UnbreakMe removes just this component immediately, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class AutoBreakPrefabConnection : MonoBehaviour
{
    public bool unbreakMyHeart = false;

    public void UnbreakMe()
    {
        DestroyImmediate(this);
    }
}
