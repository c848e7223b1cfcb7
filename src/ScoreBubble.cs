using UnityEngine;
using UnityEngine.UI;

// The points of a crush rising from the board for a moment (the "ScoreBubble" prefab when the scene gives one).
public class ScoreBubble : MonoBehaviour
{
	public float life = 1f;
	public float speed = 1f;

	public static void Bubbling(Vector3 position, int score)
	{
		if (!ContentAssistant.main || (BadAssBot.ins && BadAssBot.ins.isBotActive))
		{
			return;
		}
		GameObject prefab = ContentAssistant.main.GetPrefab("ScoreBubble");
		if (!prefab)
		{
			return;
		}
		GameObject go = (GameObject)Instantiate(prefab);
		Transform root = FieldAssistant.main ? FieldAssistant.main.GetFieldRoot() : null;
		if (root)
		{
			go.transform.SetParent(root, true);
		}
		go.transform.position = position;
		go.SetActive(true);
		Text text = go.GetComponentInChildren<Text>();
		if (text)
		{
			text.text = score.ToString();
		}
	}

	void Update()
	{
		transform.position += Vector3.up * speed * Time.deltaTime;
		life -= Time.deltaTime;
		if (life <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
