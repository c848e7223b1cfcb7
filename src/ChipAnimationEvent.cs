using UnityEngine;

// Receives the animation events of a chip's animations.
public class ChipAnimationEvent : MonoBehaviour
{
}
