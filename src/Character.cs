/*
 * Links a character model to its parent Player: it forwards shoot animation events, plays step
 * sounds only for human-controlled players, and tints or toggles its particle effects.
 */
using UnityEngine;
using App;

public class Character : MonoBehaviour
{
	public Transform leftHand;

	public ParticleSystem shoot;

	public ParticleSystem powerfullFx;

	public Transform head;

	private Player _player;

	private void Start()
	{
		this._player = base.GetComponentInParent<Player>();
	}

	public void OnShoot()
	{
		this._player.HandleShootInput();
	}

	public void OnStep()
	{
		if (this._player.ActiveController.IsHuman)
		{
			ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Step", this._player.gameObject);
		}
	}

	/// <summary>
	/// Applies the colour to the shoot effect and both of its birth sub-emitters.
	/// </summary>
	internal void SetShootColor(Color color)
	{
		this.shoot.startColor = color;
		this.shoot.subEmitters.birth0.startColor = color;
		this.shoot.subEmitters.birth1.startColor = color;
	}

	internal void EnablePowerfulEmission()
	{
		ParticleSystem.EmissionModule emission = this.powerfullFx.emission;
		emission.enabled = true;
	}

	internal void DisablePowerfulEmission()
	{
		ParticleSystem.EmissionModule emission = this.powerfullFx.emission;
		emission.enabled = false;
	}
}
