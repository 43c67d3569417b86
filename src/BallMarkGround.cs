/*
 * Fades a ground mark's tint alpha linearly from 0.5 to 0 over lifetime seconds, destroys it at
 * that time, and frees its material instance on destroy.
 */
using UnityEngine;

internal class BallMarkGround : MonoBehaviour
{
	protected Material markMaterial;

	protected float age;

	public float lifetime = 3f;

	private void Start()
	{
		UnityEngine.Object.Destroy(base.gameObject, this.lifetime);
		this.markMaterial = base.GetComponent<Renderer>().material;
	}

	private void Update()
	{
		this.age += Time.deltaTime;
		Color color = this.markMaterial.GetColor("_TintColor");
		color.a = 0.5f * (1f - this.age / this.lifetime);
		this.markMaterial.SetColor("_TintColor", color);
	}

	private void OnDestroy()
	{
		UnityEngine.Object.Destroy(this.markMaterial);
	}
}
