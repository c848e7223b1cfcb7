/*
 * Destroys its whole GameObject immediately when started in play mode.
 */
using UnityEngine;

public class AutoDestructAtPlay : MonoBehaviour {

	void Start() 
    {
        if (Application.isPlaying)
        {
            DestroyImmediate(gameObject);
        }
	}
}
