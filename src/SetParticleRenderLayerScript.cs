/*
 * Copies this object's SpriteRenderer sorting layer and order to the Renderer found through its
 * ParticleSystem once, at Start, so both draw in the same layer and order.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem)), RequireComponent(typeof(SpriteRenderer))]
public class SetParticleRenderLayerScript : MonoBehaviour
{
	private void Start()
	{
		SpriteRenderer spriteRenderer = base.GetComponent<SpriteRenderer>();
		base.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerID = spriteRenderer.sortingLayerID;
		base.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = spriteRenderer.sortingOrder;
	}
}
