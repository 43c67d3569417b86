using UnityEngine;

// Drives the Animator of a player's model (on the model, a child of the Player).
internal class PlayerAnimatorController : MonoBehaviour
{
	internal Animator animator;

	private float _animSpeed = 1f;
	private string _pendingTrigger;

	internal float animSpeed
	{
		get
		{
			return _animSpeed;
		}
		set
		{
			_animSpeed = value;
			animator.speed = value;
		}
	}

	private void Awake()
	{
		animator = GetComponentInChildren<Animator>();
	}

	// 0: idle, else the running direction (MoveCalculator)
	internal void SetAnimationPhase(int phase)
	{
		animator.SetInteger("Phase", phase);
	}

	// Swing of a rally shot or of the serve; its impact frame sends Character.OnShoot.
	internal void PlayShot(string swing)
	{
		animator.SetTrigger(swing);
	}

	// Ball tossed for the serve
	internal void SendServeLaunchedEvent()
	{
		animator.SetTrigger("ServeLaunched");
	}

	// The tossed ball landed back in the hand: grab it again
	internal void ProjectBall()
	{
		animator.SetTrigger("ProjectBall");
	}

	internal void ResetAnimator()
	{
		animator.Rebind();
		animator.speed = _animSpeed;
		_pendingTrigger = null;
	}

	internal void RequestReady()
	{
		_pendingTrigger = "Ready";
	}

	internal void ApplyRequest()
	{
		if (_pendingTrigger != null)
		{
			animator.SetTrigger(_pendingTrigger);
			_pendingTrigger = null;
		}
	}

	// 1: server, 0: receiver
	internal void SetOrientation(int orientation)
	{
		animator.SetInteger("Orientation", orientation);
	}

	internal void SetInactive()
	{
		animator.SetInteger("Phase", 0);
		animator.SetTrigger("Inactive");
	}

	internal void SetCameraBehaviour(bool won)
	{
		animator.SetTrigger(won ? "Win" : "Lose");
	}
}
