/*
 * Animates one star of the power effect. Initialize randomizes its offset, scale, colour and spin.
 * Update then plays an explode phase driven by curves over spawnFxDuration, raises SpawnFinished
 * once after spawnFxEndedEventDuration, and keeps spinning until the emitter schedules a collapse.
 * The collapse moves the star from its world position to the emitter's target along separate x and
 * y curves over collapseDuration. It then reports to the emitter and destroys itself.
 */
using UnityEngine;
using App;

internal class PowerFxParticle : MonoBehaviour
{
	#region public fields
	public UISprite sprite;

	[Header("Scale")]
	public AnimationCurve scaleCurve;
	public float minScale;
	public float maxScale;

	[Header("Distance")]
	public AnimationCurve distanceCurve;
	public float minDistance;
	public float maxDistance;

	[Header("Rotation")]
	public AnimationCurve rotationCurve;
	public float minRotSpeed;
	public float maxRotSpeed;

	[Header("Color")]
	public Color fromColor;
	public Color toColor;

	public float spawnFxEndedEventDuration = 0.9f;
	public float spawnFxDuration = 1f;

	[Header("Collapse")]
	public float collapseDuration = 2f;
	public AnimationCurve collapseCurveY;
	public AnimationCurve collapseCurveX;
	#endregion

	#region fields
	internal float StarValue;
	internal ParticleSpawnHandler SpawnFinished;

	protected PowerFxEmitter Emitter;
	protected float BaseRotationSpeed;
	protected Color CurrentColor;
	protected Vector2 explodeOffset;
	protected float targetScale;
	protected float elapsed;
	protected bool isExploded;
	protected bool spawnEventRaised;
	protected float collapseRotationSpeed;
	protected bool isCollapsing;
	protected Vector3 collapseStartPosition;
	protected float collapseBaseTime;
	protected float collapseStartTime = -1f;
	#endregion

	#region properties
	protected float SpawnProgress
	{
		get
		{
			return elapsed / spawnFxDuration;
		}
	}

	protected bool IsCollapseScheduled
	{
		get
		{
			// -1 is the "not scheduled" marker, which is the field's initial value.
			return collapseStartTime != -1f;
		}
	}

	protected bool HasReachedCollapse
	{
		get
		{
			// The delay counts from the moment of scheduling; for example, with collapseBaseTime
			// 1.2 and delay 0.1, the collapse starts once elapsed exceeds 1.3.
			return elapsed > collapseStartTime + collapseBaseTime;
		}
	}
	#endregion

	#region interface
	internal void Initialize (PowerFxEmitter emitter, float value)
	{
		StarValue = value;
		Emitter = emitter;
		elapsed = 0f;
		RandomizeValues();
	}

	internal void ScheduleCollapse (float delay)
	{
		collapseStartTime = delay;
		// Stores this particle's own elapsed time at scheduling, because each particle's clock
		// started separately.
		collapseBaseTime = elapsed;
	}
	#endregion

	#region mono
	private void Update ()
	{
		elapsed += Time.deltaTime;

		if (!isExploded)
		{
			Explode();

			// Covers a collapse that falls due while the explosion is still running: the explosion
			// is ended early and the collapse starts at once.
			if (!isExploded && IsCollapseScheduled && HasReachedCollapse)
			{
				EndExplode();
				StartCollapse();
			}
		}
		else if (IsCollapseScheduled)
		{
			if (isCollapsing)
			{
				// Spins at the rate captured when the explode phase ended.
				float angle = transform.localRotation.eulerAngles.z + collapseRotationSpeed * Time.deltaTime;
				transform.localRotation = Quaternion.Euler(0f, 0f, angle);
				Collapse();
			}
			else if (HasReachedCollapse)
			{
				StartCollapse();
			}
		}
		else
		{
			float angle = transform.localRotation.eulerAngles.z + collapseRotationSpeed * Time.deltaTime;
			transform.localRotation = Quaternion.Euler(0f, 0f, angle);
		}
	}
	#endregion

	#region methods
	private void RandomizeValues ()
	{
		explodeOffset = new Vector2();
		float distance = Random.Range(minDistance, maxDistance);
		// A uniform angle and distance give a point on a ring between minDistance and maxDistance
		// around the emitter.
		float angle = Random.Range(0f, Mathf.PI * 2f);
		explodeOffset.x = distance * Mathf.Cos(angle);
		explodeOffset.y = distance * Mathf.Sin(angle);

		targetScale = Random.Range(minScale, maxScale);

		CurrentColor = Color.Lerp(fromColor, toColor, Random.value);
		// Alpha is forced to 1 whatever the two colours carry.
		CurrentColor.a = 1f;
		sprite.color = CurrentColor;

		BaseRotationSpeed = Random.Range(minRotSpeed, maxRotSpeed);
	}

	private void Explode ()
	{
		Vector3 position = transform.localPosition;
		// Position, scale and spin all follow curves evaluated at elapsed / spawnFxDuration, and
		// the spin eases from BaseRotationSpeed toward 0.
		position.x = Mathf.Lerp(0f, explodeOffset.x, distanceCurve.Evaluate(SpawnProgress));
		position.y = Mathf.Lerp(0f, explodeOffset.y, distanceCurve.Evaluate(SpawnProgress));
		transform.localPosition = position;

		transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * targetScale, scaleCurve.Evaluate(SpawnProgress));

		float rotationSpeed = Mathf.Lerp(BaseRotationSpeed, 0f, rotationCurve.Evaluate(SpawnProgress));
		float angle = transform.localRotation.eulerAngles.z + rotationSpeed * Time.deltaTime;
		transform.localRotation = Quaternion.Euler(0f, 0f, angle);

		// Raised once, and the handler is cleared after the call. With the defaults 0.9 and 1, the
		// emitter is told 0.1 seconds before the explosion ends.
		if (elapsed > spawnFxEndedEventDuration && !spawnEventRaised)
		{
			spawnEventRaised = true;
			if (SpawnFinished != null)
			{
				SpawnFinished();
				SpawnFinished = null;
			}
		}

		if (elapsed > spawnFxDuration)
		{
			EndExplode();
		}
	}

	private void EndExplode ()
	{
		isExploded = true;
		// Keeps the spin rate reached at this moment for the rotation that follows.
		collapseRotationSpeed = Mathf.Lerp(BaseRotationSpeed, 0f, rotationCurve.Evaluate(SpawnProgress));
	}

	private void StartCollapse ()
	{
		isCollapsing = true;
		collapseStartPosition = transform.position;
	}

	private void Collapse ()
	{
		// Clamped to 0..1; for example, with collapseDuration 2 and 1 second since the collapse
		// began, progress is 0.5. The z coordinate is left as it is.
		float progress = Mathf.Clamp01((elapsed - collapseStartTime - collapseBaseTime) / collapseDuration);

		Vector3 position = transform.position;
		position.x = Mathf.Lerp(collapseStartPosition.x, Emitter.TargetTransform.position.x, collapseCurveX.Evaluate(progress));
		position.y = Mathf.Lerp(collapseStartPosition.y, Emitter.TargetTransform.position.y, collapseCurveY.Evaluate(progress));
		transform.position = position;

		if (progress >= 1f)
		{
			EndCollapse();
		}
	}

	private void EndCollapse ()
	{
		// Ensures the emitter is released and the object destroyed only once.
		if (isCollapsing)
		{
			isCollapsing = false;
			Emitter.ReleaseParticle(this);
			Destroy(gameObject);
		}
	}
	#endregion
}
