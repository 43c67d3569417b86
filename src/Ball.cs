/*
 * Moves the tennis ball along scripted arcs rather than by physics while a rally is live.
 * LaunchShot sets the start, target and rebound points. Update then advances a travelled distance
 * each frame through UpdatePosition and ComputePosition, a straight lerp plus a sine arc, and
 * treats passing the segment length as a bounce. Bounces go either to the service-side check or to
 * ReboundManagement. These call ReboundShoot for a further segment, or call Finish and
 * SetPhysicsOnBall to hand the ball to its Rigidbody. Serving follows a separate path,
 * PrepareService then UpdateService. AttachToPlayer and ResetBall return the ball to a kinematic,
 * hand-held state.
 */
using UnityEngine;
using System;
using App;

internal class Ball : MonoBehaviour
{
	/// <summary>
	/// Evaluated in ComputeTransitRatio on the progress made since the aim changed; a value of 1 or
	/// more locks the final direction.
	/// </summary>
	public AnimationCurve directionTransitCurve;

	/// <summary>
	/// Used in ComputeForce as maxSpeed = speed * distance / curve(distance); e.g. speed 2,
	/// distance 20 and curve(20) = 10 give maxSpeed 4.
	/// </summary>
	public AnimationCurve speedAccordingToDistance;

	public ParticleSystem strongShootFx;

	public ParticleSystem regularShootFx;

	public TrailRenderer trailRenderer;

	public Color perfect;

	public Color nice;

	public Color bad;

	public MeshRenderer perfectPlane;

	public GameObject regularPlane;

	public GameObject powerfulFx;

	public ParticleSystem powerfulFume;

	public GameObject ballMarkHugePrefab;

	public GameObject ballMarkPrefab;

	/// <summary>
	/// Multiplies the per-frame step in UpdatePosition while either player is in reach.
	/// </summary>
	[Tooltip("1 = pas de slow motion, plus on descend vers 0 et plus la balle ralenti")]
	[Range(0f, 1f)]
	public float slowMoCoeff = 0.5f;

	/// <summary>
	/// Once the point is over, SetFinished fires after this many seconds; after a first service
	/// fault, a new service is requested after the same delay.
	/// </summary>
	[Tooltip("Après impact au sol, temps qu'il faut pour compter le point [s]")]
	public float timePoint = 1.5f;

	/// <summary>
	/// UpdateService evaluates it on elapsed time over toss duration and scales it by the toss
	/// height.
	/// </summary>
	[Tooltip("Curve for ball going up in service")]
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f, 0f, 1f),
		new Keyframe(1f, 1f, 1f, 0f)
	});

	public float curveMaxPoint = 5f;

	public float fakeVelocityCoeff = 0.2f;

	[Tooltip("Distance on Y axis the ball will do when launching it to serv")]
	public float maxUpAtLaunch = 4f;

	/// <summary>
	/// SpeedManagement sets currentSpeed = maxSpeed * speedCurve(travel / shot length), with the
	/// time clamped to 0..1.
	/// </summary>
	public AnimationCurve speedCurve = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f, 0f, 1f),
		new Keyframe(1f, 1f, 1f, 0f)
	});

	/// <summary>
	/// A service-court bounce multiplies the arc height by this; other bounces use 1 - (1 - ratio)
	/// / 2, so 0.6 gives 0.8.
	/// </summary>
	public float ratioHeightAtReboundShoot = 0.6f;

	/// <summary>
	/// The rebound point lies past the target by this fraction of the shot vector, so 0.4 on a
	/// 20-unit shot puts it about 8 units further, before clamping.
	/// </summary>
	public float ratioLenghtAtReboundShoot = 0.4f;

	public float fxStartRate = 40f;

	public float fxSizeCoeff = 5f;

	/// <summary>
	/// Fraction of the way from the shot target to the rebound target where ReceptionPoint sits.
	/// </summary>
	public float ratioReception = 0.6f;

	public float shootableRangeForward = 6f;

	public float shootableRangeSide = 4f;

	public float coefShrinkRange = 0.5f;

	public float directionTransitSpeed = 1f;

	/// <summary>
	/// Point the ball currently lerps toward; after an aim change its z eases toward shotTarget.z.
	/// </summary>
	internal Vector3 currentTarget = Vector3.zero;

	internal Vector3 shotTarget = Vector3.zero;

	/// <summary>
	/// targetPoint and reboundTargetPoint are set only for a new player shot and are used while the
	/// aim has not changed.
	/// </summary>
	internal Vector3 targetPoint = Vector3.zero;

	internal Vector3 reboundTargetPoint = Vector3.zero;

	/// <summary>
	/// Aim-adjusted copies, used once _hasDirectionChanged is set.
	/// </summary>
	internal Vector3 storedTargetPoint = Vector3.zero;

	internal Vector3 storedReboundTargetPoint = Vector3.zero;

	internal Vector3 targetOffset = Vector3.zero;

	internal Vector3 finishPosition = Vector3.zero;

	/// <summary>
	/// Start of the current segment, either the hit point or the last bounce point; _shotOrigin
	/// keeps the hit point across rebounds.
	/// </summary>
	private Vector3 _shotStart = Vector3.zero;

	private Vector3 _shotOrigin = Vector3.zero;

	private TennisGameMode _gameMode;

	private Transform _servingTarget;

	internal Player holdingPlayer;

	/// <summary>
	/// Arc height factor, taken from ShotData on each player shot and reduced on every rebound.
	/// </summary>
	private float _shotHeight;

	private float _launchVertical;

	protected float maxSpeed;

	protected float currentSpeed;

	/// <summary>
	/// ScaledSpeed is timeScale * currentSpeed, so at 0 the ball does not advance.
	/// </summary>
	internal float timeScale;

	private Player _shooter;

	private Player _opponent;

	private Player _winner;

	/// <summary>
	/// TravelRatio is _distanceDone / _shotLength, and a bounce occurs once _distanceDone exceeds
	/// _shotLength.
	/// </summary>
	private float _shotLength;

	private float _distanceDone;

	/// <summary>
	/// Reset only by InitPlayerShoot, so the speed curve keeps running across rebounds while each
	/// segment's length restarts.
	/// </summary>
	private float _scaledTravel;

	/// <summary>
	/// Reset by Finish and by a service fault, then compared with timePoint.
	/// </summary>
	private float _timeBetweenBounds;

	private float _timeSinceReturned;

	/// <summary>
	/// Distance from hit point to target, which drives both maxSpeed and the strong-shot effect
	/// size.
	/// </summary>
	private float _shootStrenght;

	private float _shotDistance;

	private float _fxPower;

	private float _ballSizeCoeff;

	/// <summary>
	/// Counts bounces since the last player hit: 0 in flight, 1 after the first bounce.
	/// </summary>
	private int _shootCount;

	private bool _isPointOver;

	private bool _isRallyOver;

	private bool _isBallMoving;

	private bool _inServCourt;

	private bool _strongFxPlayed;

	internal bool isFaultPending;

	internal bool isReadyToServe;

	internal bool isServing;

	internal bool hasServiceLanded;

	internal bool isPointScored;

	/// <summary>
	/// Decremented on each player shot; a positive value at Finish shows a floating hint at
	/// tutorial difficulties, and Finish resets it.
	/// </summary>
	internal int tooFarWarnings;

	private Rigidbody _body;

	internal float ballRadius;

	/// <summary>
	/// X limits used by IsEnoughClamped: the upper bound for a non-mirrored shooter, the lower
	/// bound for a mirrored one.
	/// </summary>
	internal Vector2 lateralLimits = new Vector2(-33f, 33f);

	internal bool isAttachedToHand = true;

	private bool _useFinalDirection;

	private bool _hasDirectionChanged;

	/// <summary>
	/// Travel ratio at the moment the aim changed, the origin of the direction transit.
	/// </summary>
	private float _directionChangeRatio;

	private Vector3 _receptionPoint;

	//Serving
	private float _maxUpServeHit;

	/// <summary>
	/// Toss duration derived from the height in PrepareService.
	/// </summary>
	private float _durationServe;

	private float _timeSinceServe;

	private Vector3 _serveStartPosition = Vector3.zero;

	/// <summary>
	/// Based on the shot's peak speed, not the current speed.
	/// </summary>
	internal float SpeedKmh
	{
		get
		{
			return this.maxSpeed * 70f;
		}
	}

	/// <summary>
	/// Caches the Rigidbody and half the rendered height; positioning and physics both depend on
	/// them, so they are unset before Start.
	/// </summary>
	private void Start()
	{
		this.strongShootFx.startSize = this.fxSizeCoeff;
		this._body = base.GetComponent<Rigidbody>();
		this.ballRadius = base.GetComponent<Renderer>().bounds.extents.y;
	}

	/// <summary>
	/// Frame order: travel and timers, effects and speed, service toss, then either waiting out a
	/// finished rally or moving the ball and resolving bounces.
	/// </summary>
	private void Update()
	{
		this._scaledTravel += Time.deltaTime * this.ScaledSpeed;
		this._timeBetweenBounds += Time.deltaTime;
		this.FxManagement();
		this.SpeedManagement();

		if (this.isServing)
		{
			this.UpdateService();
		}
		// A rally can end without a point only after a first service fault; this path requests the
		// next service once timePoint passes and skips movement.
		if (this._isRallyOver)
		{
			if (!this._isPointOver && this._timeBetweenBounds > this.timePoint)
			{
				ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("RequestService");
			}
			return;
		}
		// The game mode is fetched lazily on the first frame that reaches this point.
		if (this._gameMode == null)
		{
			this._gameMode = ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisGameMode>();
		}
		Vector3 direction = Vector3.zero;
		// In scripted flight the facing follows the computed step; once the Rigidbody is active it
		// follows the physics velocity.
		if (this._isBallMoving && !this._isPointOver)
		{
			direction = this.UpdatePosition();
		}
		else if (!this._body.isKinematic)
		{
			direction = this._body.velocity;
		}
		base.transform.LookAt(base.transform.position + direction);
		if (this._isBallMoving && !this._isPointOver && this._distanceDone > this._shotLength)
		{
			this._shootCount++;
			ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Bounce", base.gameObject);
			if (this._shooter.ActiveController.IsStrongShoot)
			{
				this.InstantiateBallMarkOnGround(this.ballMarkHugePrefab);
			}
			else
			{
				this.InstantiateBallMarkOnGround(this.ballMarkPrefab);
			}
			// A service must land in the shooter's SecondaryField side; landing in clears the
			// shooter's faults and lets the ball bounce on.
			if (this._inServCourt)
			{
				if (this._shooter.SecondaryField.IsInsideCourtSide(base.transform.position, this._shooter.IsLocked))
				{
					this._shooter.Faults = 0;
					this.ReboundShoot();
				}
				else
				{
					this.isFaultPending = true;
					this._shooter.Faults++;
					// The second consecutive fault gives the point to the opponent; a first fault
					// only ends the rally.
					if (this._shooter.Faults >= 2)
					{
						this._shooter.Faults = 0;
						this.Finish(this._opponent);
						this.SetPhysicsOnBall(false);
					}
					else
					{
						this._timeBetweenBounds = 0f;
						this._isRallyOver = true;
					}
				}
			}
			else
			{
				this.ReboundManagement();
			}
		}
		if (this._isPointOver && this._timeBetweenBounds > this.timePoint)
		{
			this._isRallyOver = true;
			ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("SetFinished", new BKEventParameter
			{
				Data = this._winner
			});
		}
	}

	/// <summary>
	/// The mark faces along ShotDirection, is pinned just above the ground at y 0.05, and then gets
	/// the prefab rotation applied on top.
	/// </summary>
	private void InstantiateBallMarkOnGround(GameObject a_prefab)
	{
		GameObject ballMark = UnityEngine.Object.Instantiate(a_prefab, base.transform.position, a_prefab.transform.rotation) as GameObject;
		ballMark.transform.LookAt(ballMark.transform.position + this.ShotDirection);
		Vector3 position = ballMark.transform.position;
		position.y = 0.05f;
		ballMark.transform.position = position;
		ballMark.transform.rotation *= a_prefab.transform.rotation;
	}

	/// <summary>
	/// Once physics is active, any collision turns off the powerful-shot effects.
	/// </summary>
	private void OnCollisionEnter(Collision col)
	{
		if (!this._body.isKinematic)
		{
			if (this.powerfulFx.activeSelf)
			{
				this.powerfulFx.SetActive(false);
			}
			if (this.powerfulFume.isPlaying)
			{
				this.powerfulFume.Stop();
			}
		}
	}

	/// <summary>
	/// First bounce inside the opponent court: a strong shot wins outright and launches the ball
	/// with physics, otherwise the ball keeps bouncing. Landing outside gives the point to the
	/// opponent. A second bounce means no return, so the shooter wins.
	/// </summary>
	private void ReboundManagement()
	{
		if (this._shootCount == 1)
		{
			bool isInside = this._opponent.CourtField.IsInsideCourt(base.transform.position);
			this.OnFirstRebound(isInside);
			if (isInside)
			{
				if (this._shooter.ActiveController.IsStrongShoot)
				{
					this.Finish(this._shooter);
					this.SetPhysicsOnBall(true);
				}
				else
				{
					this.ReboundShoot();
				}
			}
			else
			{
				this.Finish(this._opponent);
				this.SetPhysicsOnBall(false);
				this.BallFault(FaultType.OUT, this._shooter);
			}
		}
		else
		{
			this.Finish(this._shooter);
			this.SetPhysicsOnBall(false);
			this.BallFault(FaultType.NO_2ND_PASSAGE, this._opponent);
		}
	}

	private void OnFirstRebound(bool isInside)
	{
		BKEventParameter bkeventParameter = new BKEventParameter();
		bkeventParameter.Sender = this._shooter;
		// "1" means the bounce was inside the opponent court, "0" that it was outside.
		bkeventParameter.StringValue = ((!isInside) ? "0" : "1");
		ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("BallFirstRebound", bkeventParameter);
	}

	/// <summary>
	/// Example: length 20, ScaledSpeed 10 and dt 0.02 give a step of 0.2, or 0.1 with slow motion
	/// at 0.5, i.e. 0.005 of the ratio per frame. Also toggles the local player's shoot-range state
	/// every frame.
	/// </summary>
	private Vector3 UpdatePosition()
	{
		Vector3 direction = Vector3.zero;
		bool isFirstStep = this._distanceDone == 0f;
		float step = Time.deltaTime * this.ScaledSpeed;
		if (this.ShouldSlowDown)
		{
			step *= this.slowMoCoeff;
		}
		if (this.IsPlayerInReach)
		{
			this._gameMode.player.ActiveController.EnterShootRange();
		}
		else
		{
			this._gameMode.player.ActiveController.ExitShootRange();
		}
		this._distanceDone += step;
		Vector3 newPosition = this.ComputePosition(this._shotStart, Mathf.Clamp01(this.TravelRatio), this._shotHeight);
		// The first step has no previous position to subtract, so a fixed direction is used: x by
		// side of court, plus up.
		if (isFirstStep)
		{
			direction = new Vector3((base.transform.position.x <= 0f) ? -1f : 1f, 1f, 0f);
		}
		else
		{
			direction = newPosition - base.transform.position;
		}
		base.transform.position = newPosition;
		return direction;
	}

	/// <summary>
	/// _fxPower falls from 1 to 0 over the effect's duration. Size is power * fxSizeCoeff *
	/// strength / 100 with ±25% jitter, e.g. 1 * 5 * 40 / 100 = 2, drawn from 1.5 to 2.5.
	/// </summary>
	private void FxManagement()
	{
		if (this.strongShootFx.isPlaying)
		{
			this._fxPower = (this.strongShootFx.duration - this.strongShootFx.time) / this.strongShootFx.duration;
			this._ballSizeCoeff = this._fxPower * this.fxSizeCoeff * this._shootStrenght / 100f;
			this.strongShootFx.startSize = UnityEngine.Random.Range(this._ballSizeCoeff * 0.75f, this._ballSizeCoeff * 1.25f);
		}
		// The regular plane shows only while the ball flies toward the local player and no perfect
		// plane is shown.
		if (this._isBallMoving && !this._isPointOver && this._shooter != this._gameMode.player)
		{
			if (!this.perfectPlane.gameObject.activeSelf && !this.regularPlane.activeSelf)
			{
				this.regularPlane.SetActive(true);
			}
		}
		else if (this.regularPlane.activeSelf)
		{
			this.regularPlane.SetActive(false);
		}
	}

	private void SpeedManagement()
	{
		float time = 0f;
		// A zero shot length evaluates the curve at time 0.
		if (this._shotLength != 0f)
		{
			time = Mathf.Clamp01(this._scaledTravel / this._shotLength);
		}
		this.currentSpeed = this.maxSpeed * this.speedCurve.Evaluate(time);
	}

	private void Finish(Player winner)
	{
		if (this.tooFarWarnings > 0)
		{
			if (ServiceLocator<GameContext>.ServiceContainer.PlayerContext.currentDifficulty <= this._gameMode.maxTutoDifficulty)
			{
				ServiceLocator<GameContext>.ServiceContainer.UIManager.mainCanvasManager.uiFloatingTextManager.DisplayFloatingText(Localization.Get("GAME_TOO_FAR"), GeometryHelper.CenterAnchor);
			}
		}
		this.tooFarWarnings = 0;
		this.isPointScored = true;
		this._winner = winner;
		this._isPointOver = true;
		this._timeBetweenBounds = 0f;
		this.finishPosition = base.transform.position;
		ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("Point", new BKEventParameter
		{
			Data = winner
		});
	}

	/// <summary>
	/// Lifts the ball to 1.1 radii above ground before enabling physics. A powerful finish gets a
	/// fixed speed of 75 toward the rebound raised by 10; otherwise the velocity follows the
	/// shot-to-rebound vector, plus an upward impulse.
	/// </summary>
	private void SetPhysicsOnBall(bool wasPowerful)
	{
		base.transform.position = new Vector3(base.transform.position.x, this.ballRadius * 1.1f, base.transform.position.z);
		this._body.isKinematic = false;
		if (wasPowerful)
		{
			this._body.velocity = (this.ReboundTarget + Vector3.up * 10f - this.ShotTarget).normalized * 75f;
		}
		else
		{
			this._body.velocity = GeometryHelper.Flatten(this.ReboundTarget - this.ShotTarget) * this.currentSpeed;
			this._body.AddForce(0f, this._launchVertical, 0f, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Passing the current shooter makes LaunchShot treat this as a rebound, restarting the segment
	/// from the bounce point.
	/// </summary>
	private void ReboundShoot()
	{
		Vector3 shootEnd;
		if (this._hasDirectionChanged)
		{
			shootEnd = this.storedReboundTargetPoint;
		}
		else
		{
			shootEnd = this.reboundTargetPoint;
		}
		this.LaunchShot(this._shooter, base.transform.position, shootEnd);
	}

	internal void LaunchShot(Player _servingPlayer, Vector3 _startPosition, Vector3 _endPosition)
	{
		// A shot counts as new only when the given player differs from the last shooter; rebounds
		// keep the shooter, targets and strength.
		bool isRebound = _servingPlayer == this._shooter;
		if (!isRebound)
		{
			this.tooFarWarnings--;
			this._shootStrenght = Vector3.Distance(_startPosition, _endPosition);
			this.InitPlayerShoot(_servingPlayer);
			this._shotOrigin = _startPosition;
			this.targetPoint = _endPosition;
			// The rebound point extends the shot past the target, then ClampPositionInside pulls
			// it back within the lateral limit along the shot direction.
			this.reboundTargetPoint = this.ClampPositionInside(this.targetPoint + (this.targetPoint - GeometryHelper.WithHeight(_startPosition, this.ballRadius)) * this.ratioLenghtAtReboundShoot, _endPosition - _startPosition);
			if (this.strongShootFx.isPlaying)
			{
				this.strongShootFx.Stop();
			}
		}
		this.InitShoot();
		this.shotTarget = _endPosition;
		this.currentTarget = _endPosition;
		this._shotStart = _startPosition;
		this._shotDistance = Vector3.Distance(_startPosition, _endPosition);
		this._distanceDone = 0f;
		this._shotLength = this._shotDistance;
		// A first segment with no aim yet stays open so ComputePosition can pick up aim
		// mid-flight. Otherwise the direction is locked, and on a hit the current targets are
		// snapshotted as the stored ones.
		if (this._shootCount == 0 && !this._shooter.ActiveController.HasAimed)
		{
			this._useFinalDirection = false;
			this._hasDirectionChanged = false;
		}
		else
		{
			this._useFinalDirection = true;
			this._hasDirectionChanged = true;
			if (this._shootCount == 0)
			{
				this.storedTargetPoint = this.targetPoint;
				this.storedReboundTargetPoint = this.reboundTargetPoint;
			}
		}
		this.ComputeForce(isRebound);
		// Sin(pi/2) is 1, so this is 10 * _shotHeight. It runs after ComputeForce so that rebounds
		// use the reduced height.
		this._launchVertical = Mathf.Sin(1.57079637f) * 10f * this._shotHeight;
		// Powerful effects start only on the hit segment, before any bounce.
		if (this._shooter.ActiveController.IsStrongShoot && this.BouncesSoFar == 0)
		{
			if (!this.powerfulFx.activeSelf)
			{
				this.powerfulFx.SetActive(true);
			}
			if (!this.powerfulFume.gameObject.activeSelf)
			{
				this.powerfulFume.gameObject.SetActive(true);
			}
		}
	}

	private void ComputeForce(bool isRebound)
	{
		if (isRebound)
		{
			if (this._inServCourt)
			{
				this._shotHeight *= this.ratioHeightAtReboundShoot;
			}
			else
			{
				this._shotHeight *= 1f - (1f - this.ratioHeightAtReboundShoot) / 2f;
			}
		}
		else
		{
			float speed = 0f;
			this._shooter.ShotData.GetShotForce(out speed, out this._shotHeight);
			this.maxSpeed = speed * this._shootStrenght / this.speedAccordingToDistance.Evaluate(this._shootStrenght);
			this.currentSpeed = speed;
		}
	}

	private void InitShoot()
	{
		this.isPointScored = false;
		this.isFaultPending = false;
		this.isServing = false;
		this._isBallMoving = true;
		this._isRallyOver = false;
		this._inServCourt = (this._gameMode.GetCurrentState() is ATennisServiceState);
	}

	/// <summary>
	/// After ResetBall the opponent is whichever side did not shoot; otherwise the previous shooter
	/// becomes the opponent.
	/// </summary>
	private void InitPlayerShoot(Player shooter)
	{
		this._shootCount = 0;
		this._timeSinceReturned = 0f;
		this._scaledTravel = 0f;
		if (this._shooter == null)
		{
			this._opponent = ((shooter != this._gameMode.player) ? this._gameMode.player : this._gameMode.opponent);
		}
		else
		{
			this._opponent = this._shooter;
		}
		this._shooter = shooter;
		this._strongFxPlayed = false;
	}

	private void BallFault(FaultType a_faultType, Player a_player)
	{
		if (a_faultType == FaultType.OUT)
		{
			ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_Out");
		}
		ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("BallFault", new BKEventParameter
		{
			Data = new WorldAnchor(a_faultType, base.transform.position),
			Sender = a_player
		});
	}

	/// <summary>
	/// Duration = h / (2 + h / 10); e.g. h = 4 gives 4 / 2.4 ≈ 1.67 s.
	/// </summary>
	internal void PrepareService(float maxHeight, Transform target)
	{
		ServiceLocator<GameContext>.ServiceContainer.SoundManager.PlaySfx("SFX_PrepareService", base.gameObject);
		this._servingTarget = target;
		this._timeSinceServe = 0f;
		this.isServing = true;
		this.hasServiceLanded = false;
		this._serveStartPosition = base.transform.position;
		this._maxUpServeHit = maxHeight;
		this._durationServe = this._maxUpServeHit / (2f + this._maxUpServeHit / 10f);
	}

	/// <summary>
	/// The arc is sin(alpha * pi) * 10 * height: zero at both ends and at its peak halfway. The
	/// first frame with aim in an open segment records the ratio, replaces the target z with the
	/// aimed z, and builds the stored targets.
	/// </summary>
	private Vector3 ComputePosition(Vector3 a_startPos, float a_alpha, float a_height)
	{
		Vector3 arc = Mathf.Sin(a_alpha * 2f * 1.57079637f) * Vector3.up * 10f * a_height;
		Vector3 position = Vector3.zero;
		if (!this._useFinalDirection)
		{
			if (!this._hasDirectionChanged)
			{
				if (this._shooter.ActiveController.HasAimed)
				{
					this._hasDirectionChanged = true;
					this._directionChangeRatio = this.TravelRatio;

					this.shotTarget.z = this._shooter.ActiveController.GetTargetZ();
					this.storedTargetPoint = this.shotTarget;
					this.targetOffset = this.storedTargetPoint - base.transform.position;
					this.storedReboundTargetPoint = this.ClampPositionInside(this.storedTargetPoint + GeometryHelper.WithHeight(this.targetOffset, this.ballRadius) * this.ratioLenghtAtReboundShoot, this.targetOffset);
				}
				else
				{
					position = Vector3.Lerp(a_startPos, this.currentTarget, a_alpha);
				}
			}
			if (this._hasDirectionChanged)
			{
				float transitRatio = this.ComputeTransitRatio();
				// Lerps from its own previous value each frame, so z approaches the target faster
				// than the curve alone suggests.
				this.currentTarget.z = Mathf.Lerp(this.currentTarget.z, this.shotTarget.z, transitRatio);
				if (transitRatio >= 1f)
				{
					this._useFinalDirection = true;
				}
				position = Vector3.Lerp(a_startPos, this.currentTarget, a_alpha);
			}
		}
		else
		{
			position = Vector3.Lerp(a_startPos, this.shotTarget, a_alpha);
		}

		return position + arc;
	}

	/// <summary>
	/// Rescales the remaining travel to 0..1; e.g. a change at 0.4 with travel now at 0.7 gives
	/// 0.5.
	/// </summary>
	private float ComputeTransitRatio()
	{
		float travelRatio = this.TravelRatio;
		float progress = (travelRatio - this._directionChangeRatio) / (1f - this._directionChangeRatio);
		return this.directionTransitCurve.Evaluate(Mathf.Clamp01(progress));
	}

	internal void UpdateService()
	{
		this._timeSinceServe += Time.deltaTime;
		// The toss rises for the first half of its duration and keeps going while the ball is
		// above the serving target. Once both checks fail, the service is marked as landed.
		if (this._timeSinceServe <= this._durationServe / 2f || base.transform.position.y > this._servingTarget.position.y)
		{
			base.transform.position = new Vector3(this._serveStartPosition.x, this._serveStartPosition.y + this.animationCurve.Evaluate(this._timeSinceServe / this._durationServe) * this._maxUpServeHit, this._serveStartPosition.z);
		}
		else
		{
			this.isServing = false;
			this.hasServiceLanded = true;
		}
	}

	/// <summary>
	/// Parents the ball to the left hand one radius below it, then resets it to a kinematic,
	/// hand-held state.
	/// </summary>
	internal void AttachToPlayer(Player p)
	{
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
		base.transform.position = new Vector3(p.leftHand.position.x, p.leftHand.position.y - this.ballRadius, p.leftHand.position.z);
		base.transform.parent = p.leftHand;
		base.transform.localRotation = Quaternion.identity;
		this.isAttachedToHand = true;
		this.holdingPlayer = p;
		this.ResetBall();
	}

	internal void ResetBall()
	{
		this._isPointOver = false;
		this._isBallMoving = false;
		this._isRallyOver = false;
		this._winner = null;
		// Clearing the shooter makes the next LaunchShot count as a new player shot.
		this._shooter = null;
		this.isPointScored = false;
		this._body.isKinematic = true;
		if (this.powerfulFx.activeSelf)
		{
			this.powerfulFx.SetActive(false);
		}
		if (this.powerfulFume.gameObject.activeSelf)
		{
			this.powerfulFume.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Steps back one unit at a time along the flattened direction until x is within the limit; it
	/// reads _shooter, so a shooter must be set.
	/// </summary>
	internal Vector3 ClampPositionInside(Vector3 position, Vector3 direction)
	{
		Vector3 clamped = position;
		direction = GeometryHelper.Flatten(direction).normalized;
		while (!this.IsEnoughClamped(clamped))
		{
			clamped -= direction;
		}
		return clamped;
	}

	internal void StartStrongShotFx()
	{
		this._strongFxPlayed = true;
		this.strongShootFx.Play();
	}

	private bool IsEnoughClamped(Vector3 pos)
	{
		return (!this._shooter.IsMirrored) ? (pos.x < this.lateralLimits.y) : (pos.x > this.lateralLimits.x);
	}

	internal bool IsReachable(Vector3 position, bool shrinkRange)
	{
		return (shrinkRange) ? this.IsInShootRange(position, this.coefShrinkRange) : this.IsInShootRange(position, 1f);
	}

	/// <summary>
	/// The reach centre moves a quarter of the forward range toward x = 0. With forward 6 and side
	/// 4: shift 1.5, radius max(4.5, 4) = 4.5, and x tolerance 4.5, all scaled by rangeCoeff. The
	/// planar y is compared with world z.
	/// </summary>
	internal bool IsInShootRange(Vector3 position, float rangeCoeff)
	{
		Vector2 reachCenter = GeometryHelper.ToPlanar(position);
		float forwardShift = this.shootableRangeForward * 0.25f;
		reachCenter.x = ((reachCenter.x <= 0f) ? (reachCenter.x + forwardShift) : (reachCenter.x - forwardShift));
		return Vector2.Distance(reachCenter, GeometryHelper.ToPlanar(base.transform.position)) <= this.ReachRadius * rangeCoeff && Mathf.Abs(reachCenter.y - base.transform.position.z) <= this.shootableRangeSide * rangeCoeff && Mathf.Abs(reachCenter.x - base.transform.position.x) <= this.shootableRangeForward * 0.75f * rangeCoeff;
	}

	internal bool IsNearPosition(Vector3 position)
	{
		Vector2 planarPosition = GeometryHelper.ToPlanar(position);
		float nearDistance = this.ReachRadius * 2f;
		// Requires the ball to be within twice the reach radius of both the given position and the
		// reception point.
		return Vector2.Distance(planarPosition, GeometryHelper.ToPlanar(base.transform.position)) < nearDistance && this.ReceptionDistance < nearDistance;
	}


	internal Vector3 ShotTarget
	{
		get
		{
			return (this._hasDirectionChanged) ? this.storedTargetPoint : this.targetPoint;
		}
	}

	internal Vector3 ReboundTarget
	{
		get
		{
			return (this._hasDirectionChanged) ? this.storedReboundTargetPoint : this.reboundTargetPoint;
		}
	}

	internal Vector3 ShotOrigin
	{
		get
		{
			return this._shotOrigin;
		}
	}

	internal float ReachRadius
	{
		get
		{
			return Mathf.Max(this.shootableRangeForward * 0.75f, this.shootableRangeSide);
		}
	}

	protected float TravelRatio
	{
		get
		{
			return this._distanceDone / this._shotLength;
		}
	}

	protected float ScaledSpeed
	{
		get
		{
			return this.timeScale * this.currentSpeed;
		}
	}

	internal int BouncesSoFar
	{
		get
		{
			return this._shootCount;
		}
	}

	internal float FlightDuration
	{
		get
		{
			return this._durationServe;
		}
	}

	internal float ServiceProgress
	{
		get
		{
			return this._timeSinceServe / this._durationServe;
		}
	}

	internal float ServiceStartHeight
	{
		get
		{
			return this._serveStartPosition.y;
		}
	}

	internal float LaunchHeight
	{
		get
		{
			return this._maxUpServeHit;
		}
	}

	/// <summary>
	/// Example: ratio 0.6 puts it 60% of the way from shot target to rebound target, with x clamped
	/// to ±32.
	/// </summary>
	internal Vector3 ReceptionPoint
	{
		get
		{
			this._receptionPoint = this.ShotTarget + (this.ReboundTarget - this.ShotTarget) * this.ratioReception;
			this._receptionPoint.x = Mathf.Clamp(this._receptionPoint.x, -32f, 32f);
			return this._receptionPoint;
		}
	}

	internal bool IsTargetInField
	{
		get
		{
			return GeometryHelper.IsInsideArea(this.targetPoint, this._shooter.SecondaryField.botLeft, this._shooter.SecondaryField.topRight);
		}
	}

	/// <summary>
	/// True only strictly between 90% and 110% of half the toss duration; with 1.67 s that is about
	/// 0.75 to 0.92 s.
	/// </summary>
	internal bool IsInServeWindow
	{
		get
		{
			float ratio = this._timeSinceServe / (this._durationServe / 2f);
			bool result;
			if (ratio <= 0.9f || ratio >= 1.1f)
			{
				result = false;
			}
			else
			{
				result = true;
			}
			return result;
		}
	}

	internal Vector3 ShotDirection
	{
		get
		{
			return (this._hasDirectionChanged) ? (this.storedReboundTargetPoint - this.storedTargetPoint).normalized : (this.reboundTargetPoint - this.targetPoint).normalized;
		}
	}

	internal float ReceptionDistance
	{
		get
		{
			return Vector2.Distance(GeometryHelper.ToPlanar(this.ReceptionPoint), GeometryHelper.ToPlanar(base.transform.position));
		}
	}

	internal float ReceptionLateralOffset
	{
		get
		{
			return Mathf.Abs(this.ReceptionPoint.x - base.transform.position.x);
		}
	}

	internal float ReceptionDistanceRatio
	{
		get
		{
			// Steps the reception point back one unit along the shot direction and divides the
			// planar distance by the forward range.
			return Vector2.Distance(GeometryHelper.ToPlanar(this.ReceptionPoint - this.ShotDirection), GeometryHelper.ToPlanar(base.transform.position)) / this.shootableRangeForward;
		}
	}

	internal float LateralOffsetRatio
	{
		get
		{
			return this.ReceptionLateralOffset / this.shootableRangeForward;
		}
	}

	internal Player PointWinner
	{
		get
		{
			return this._winner;
		}
	}

	internal float CurrentSpeedValue
	{
		get
		{
			return this.currentSpeed;
		}
	}

	internal bool IsStrongShotFxPlaying
	{
		get
		{
			return this._strongFxPlayed;
		}
	}

	internal bool IsPlayerInReach
	{
		get
		{
			// Also requires the ball out of hand, the point unscored and the player's
			// IsBallFlipped flag.
			return (this.IsReachable(this._gameMode.player.transform.position, false) && !this.isAttachedToHand && !this.isPointScored && this._gameMode.player.IsBallFlipped);
		}
	}

	internal bool IsOpponentInReach
	{
		get
		{
			return this.IsReachable(this._gameMode.opponent.transform.position, false) && !this.isAttachedToHand && !this.isPointScored && this._gameMode.opponent.IsBallFlipped;
		}
	}

	private bool ShouldSlowDown
	{
		get
		{
			return this.IsPlayerInReach || this.IsOpponentInReach;
		}
	}
}
