using UnityEngine;

// The tips popup; LoadingManager puts it in loading mode in the Loading scene.
public class TutoPopupManager : MonoBehaviour
{
	public bool isLoadingMode;
}
