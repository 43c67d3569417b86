/*
 * Turns a power amount into star particles and gathers them back to a target. Emit splits the
 * power into ceil(power / ratioPerStar) particles and listens for each one's spawn-finished event.
 * When all have reported, CollapseAll schedules their collapses staggered by timeBetweenCollapse.
 * Each particle hands its value back through ReleaseParticle, which forwards it to the collapse
 * callbacks; the emitter destroys itself once its list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using App;

internal class PowerFxEmitter : MonoBehaviour
{
	#region public fields
	public GameObject particlePrefab;
	public float ratioPerStar = 5f;
	public float timeBetweenCollapse = 0.05f;
	#endregion

	#region fields
	internal Transform TargetTransform;

	protected int starCount;
	protected float totalPower;
	protected List<PowerFxParticle> particles = new List<PowerFxParticle>();
	protected ParticleCollapseHandler ParticleCollapsed;
	protected bool IsCollapsing;
	protected int finishedSpawnCount;
	#endregion

	#region interface
	internal void Emit (float power, Transform target, ParticleCollapseHandler onCollapsed, ParticleCollapseHandler onCollapsedExtra)
	{
		TargetTransform = target;
		ParticleCollapsed += onCollapsed;
		ParticleCollapsed += onCollapsedExtra;
		totalPower = power;
		// For example, power 12 with ratioPerStar 5 gives three stars worth 5, 5 and 2. Power 10
		// gives two stars of 5, since a zero remainder leaves the last value at 5.
		starCount = Mathf.CeilToInt(power / ratioPerStar);

		for (int i = 0; i < starCount; i++)
		{
			GameObject instance = Instantiate(particlePrefab, transform.position, transform.rotation) as GameObject;
			instance.transform.parent = transform;
			// Starts at zero scale; each particle grows itself during its explode phase.
			instance.transform.localScale = Vector3.zero;

			PowerFxParticle particle = instance.GetComponent<PowerFxParticle>();

			float value = ratioPerStar;
			if (i == starCount - 1)
			{
				float remainder = totalPower % ratioPerStar;
				if (remainder > 0f)
				{
					value = remainder;
				}
			}

			particle.Initialize(this, value);
			particle.SpawnFinished += new ParticleSpawnHandler(OnParticleSpawnFinished);
			particles.Add(particle);
		}

		ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Star_Pop", false, false, true);
	}

	internal void CollapseAll ()
	{
		IsCollapsing = true;
		int index = 0;
		foreach (PowerFxParticle particle in particles)
		{
			// Particle i begins collapsing i × timeBetweenCollapse seconds later, for example at
			// 0, 0.05 and 0.10 seconds.
			particle.ScheduleCollapse(index * timeBetweenCollapse);
			index++;
		}
	}

	internal void ReleaseParticle (PowerFxParticle particle)
	{
		if (ParticleCollapsed != null)
		{
			ParticleCollapsed(particle.StarValue);
		}

		particles.Remove(particle);

		if (particles.Count == 0)
		{
			// After the last particle, the handlers are dropped and the emitter's object
			// destroyed.
			ParticleCollapsed = null;
			Destroy(gameObject);
		}
	}
	#endregion

	#region events
	protected void OnParticleSpawnFinished ()
	{
		finishedSpawnCount++;
		if (finishedSpawnCount >= particles.Count)
		{
			CollapseAll();
		}
	}
	#endregion
}
