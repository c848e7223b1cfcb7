using UnityEngine;

// A slot whose chips come from another slot of the board (no level uses it yet).
public abstract class SlotTeleport : MonoBehaviour
{
}
