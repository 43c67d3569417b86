/*
 * Recolours every sprite and every renderer's _TintColor to one colour, keeping each element's own
 * alpha, so transparency is preserved.
 */
using UnityEngine;

internal class BallTarget : MonoBehaviour
{
	public SpriteRenderer[] sprites;

	public Renderer[] renderers;

	internal void SetTargetColor(Color targetColor)
	{
		for (int i = 0; i < this.sprites.Length; i++)
		{
			SpriteRenderer spriteRenderer = this.sprites[i];
			Color color = targetColor;
			color.a = spriteRenderer.color.a;
			spriteRenderer.color = color;
		}
		for (int j = 0; j < this.renderers.Length; j++)
		{
			Renderer renderer = this.renderers[j];
			Color color = targetColor;
			color.a = renderer.material.GetColor("_TintColor").a;
			renderer.material.SetColor("_TintColor", color);
		}
	}
}
