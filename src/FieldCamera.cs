/*
 * ShowField centres the camera on the board root and sets the orthographic size so the whole board
 * fits both ways, then enables the camera. HideField only disables it.
 */
using UnityEngine;

// The camera looking at the board: ShowField frames the field of FieldAssistant.main, HideField stops showing it.
[RequireComponent(typeof(Camera))]
public class FieldCamera : MonoBehaviour
{
	public static FieldCamera main;

	public float margin = 0.5f;

	Camera cam;

	void Awake()
	{
		main = this;
		cam = GetComponent<Camera>();
	}

	public void ShowField()
	{
		FieldAssistant fieldAssistant = FieldAssistant.main;
		if (fieldAssistant && fieldAssistant.field != null && fieldAssistant.GetFieldRoot())
		{
			Vector3 center = fieldAssistant.GetFieldRoot().position;
			transform.position = new Vector3(center.x, center.y, transform.position.z);
			float halfHeight = fieldAssistant.field.height * fieldAssistant.slotOffset * 0.5f;
			float halfWidth = fieldAssistant.field.width * fieldAssistant.slotOffset * 0.5f;
			// The orthographic size is half the visible height. For a 9x9 board at 0.7 and aspect
			// 0.5, halfWidth/aspect = 3.15/0.5 = 6.3 beats halfHeight 3.15, so the size is 6.3
			// plus margin.
			cam.orthographicSize = Mathf.Max(halfHeight, halfWidth / Mathf.Max(0.01f, cam.aspect)) + margin;
		}
		cam.enabled = true;
	}

	public void HideField()
	{
		cam.enabled = false;
	}
}
