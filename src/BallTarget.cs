using UnityEngine;

internal class BallTarget : MonoBehaviour
{
	public SpriteRenderer[] sprites;

	public Renderer[] renderers;

	internal void SetTargetColor(Color targetColor)
	{
		SpriteRenderer[] array = this.sprites;
		for (int i = 0; i < array.Length; i++)
		{
			SpriteRenderer spriteRenderer = array[i];
			Color color = targetColor;
			color.a = spriteRenderer.color.a;
			spriteRenderer.color = color;
		}
		Renderer[] array2 = this.renderers;
		for (int j = 0; j < array2.Length; j++)
		{
			Renderer renderer = array2[j];
			Color color2 = targetColor;
			color2.a = renderer.material.GetColor("_TintColor").a;
			renderer.material.SetColor("_TintColor", color2);
		}
	}
}
