using UnityEngine;

// A wall between two slots: under slot x,y, or on its right when vertical. Chips do not fall through it.
public abstract class Wall : MonoBehaviour
{
}
