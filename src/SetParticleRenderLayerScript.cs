using UnityEngine;

[RequireComponent(typeof(ParticleSystem)), RequireComponent(typeof(SpriteRenderer))]
public class SetParticleRenderLayerScript : MonoBehaviour
{
	private void Start()
	{
		SpriteRenderer component = base.GetComponent<SpriteRenderer>();
		base.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerID = component.sortingLayerID;
		base.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = component.sortingOrder;
	}
}
