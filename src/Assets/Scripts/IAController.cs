/*
 * Plays the opponent side. Each frame while IsBallFlipped is set, Service hits the serve, either
 * after the ball has been grabbed for over a second or once ServiceProgress times FlightDuration
 * passes 0.5. Playing then makes one return attempt per flip on a reachable ball, and that attempt
 * always fails after a human backhand. PickTargetPosition samples points around the human player
 * until one is accepted for the shot type. The strong-shot count and index form a sequence that
 * WillStrongShoot advances and that ResetState clears.
 */
using UnityEngine;

using App;

class IAController : AController
{
	private float _elapsedTime = 0.0f;
	private int strongShootCount = 0;

    private bool _didShootStrongShoot = false;
    private bool _didFail = false;
    private bool _wantStrongShoot = false;
    private int _strongShootIndex = 0;
    private Player _joueur;
    private IAData _iAData;

    internal override bool IsStrongShoot
    {
        get
        {
            return _wantStrongShoot;
        }
    }

    internal override float NextStrongCoeff
    {
        get
        {
            // This getter has a side effect: each read returns the next strongShootCoeff entry and
            // stays on the last entry once the index passes the end. WillStrongShoot restarts the
            // index at 0 when no strong shot is wanted, and ResetState does the same.
            float _res = _iAData.strongShootCoeff[Mathf.Clamp(_strongShootIndex, 0, _iAData.strongShootCoeff.Count - 1)];
            ++_strongShootIndex;
            return _res;
        }
    }

    [Tooltip("Marge au milieu dans laquelle l'IA ne peut pas tirer\n(cette marge est reporté une fois à gauche du milieu, et une autre fois à droite, attention à ne pas mettre une valeur trop grande")]
    public float awayFromMid = 3.0f;
    public float coefShrinkRange = 0.75f;

    /// <summary>
    /// Width in degrees of the random cone used in GenerateRandomAngle: 80 gives offsets from 50 to
    /// 130 degrees.
    /// </summary>
    private float _angularFactor = 80.0f;

    private AHumanController humanPlayer
    {
        get
        {
            // Reads the active controller of _joueur, which Start sets, so Playing and
            // PickTargetPosition depend on Start having run.
            return _joueur.ActiveController as AHumanController;
        }
    }

	// Use this for initialization
	void Start ()
    {
        _joueur = context.player;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (player.IsBallFlipped)
        {
            Service();

            Playing();
        }
        else
        {
            // Once the ball is no longer flipped, the guard is cleared so the next flip allows a
            // new return attempt.
            if (_didShootStrongShoot)
            {
                _didShootStrongShoot = false;
            }
        }
	}

	void Service()
	{
        // Service instante
        if (player.ShotState == PlayerServeState.GrabingBall)
        {
            _elapsedTime += Time.deltaTime;
           // The serve fires after the ball has been held for more than one second; the timer then
           // resets, so a later GrabingBall phase waits again.
           if (_elapsedTime > 1.0f)
           {
               FireEvent(true);
               _elapsedTime = 0.0f;
           }
        }
        else if (player.ShotState == PlayerServeState.UpAndGo)
        {
            // For example, progress 0.4 of a 1.5 s flight gives 0.6, which hits the serve.
            if (ball.ServiceProgress * ball.FlightDuration > 0.50f)
            {
                FireEvent(true);
            }
        }
    }
    private float _chancesRatio; 
    
	void Playing()
	{
        // Renvoi
        if (ball.IsReachable(player.transform.position, false))
        {
            if (!ball.isPointScored)
            {
                // _didShootStrongShoot serves here as a once-per-flip guard, so only one attempt
                // is made while the ball stays reachable.
                if (!_didShootStrongShoot)
                {
                    _didShootStrongShoot = true;
                    _chancesRatio = 0.0f;
                    // After a human backhand the ratio is 1, and Random.value never exceeds 1, so
                    // the return always fails. Otherwise it fails only when Random.value is
                    // exactly 0.
                    if (humanPlayer.IsBackHandShot)
                    {
                        _chancesRatio = 1.0f;
                    }
                    FireEvent(Random.value > _chancesRatio);
                }
            }
        }
	}

    void FireEvent(bool succed)
	{
        // A failure only records _didFail for IsMissed and raises no event. A success draws a
        // power ratio in 0..0.8 for GetPowerRatio and raises Action on the player's current side.
        _didFail = !succed;
        if (!_didFail)
        {
            _strongShootCoeff = Random.Range(0.0f, 0.8f);
            ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("Action", CreateEventParameter(this.player, this.player.CurrentSide));
        }
	}

    internal override bool WillStrongShoot()
    {
        // A strong shot is chosen only inside distanceStrongShoot, and never on the first call
        // after ResetState, because strongShootCount is still 0 then. The count grows on every
        // call, so three calls in range give false, true, true.
        if (player.MoveData.distance < _iAData.distanceStrongShoot)
        {
            _wantStrongShoot = strongShootCount != 0;
        }
        else
        {
            _wantStrongShoot = false;
        }
        ++strongShootCount;
        if (!_wantStrongShoot)
        {
            _strongShootIndex = 0;
        }
        return _wantStrongShoot;
    }

    internal override PlayerData ResolvePlayerData()
    {
        return ServiceLocator<GameContext>.ServiceContainer.GameManager.GetCurrentGameMode<TennisGameMode>().iaDifficulty.iaPlayerData;
    }

    internal override void Initialize(IADifficulty a_data)
    {
        // Every later read of _iAData, for ranges, distance and coefficients, depends on this
        // assignment.
        _iAData = a_data.iaData;
        base.Initialize(a_data);
    }

    internal override Vector3 PickTargetPosition(bool isService)
    {
        bool isBackHand = false;
        int failsafecontingency = 0;

        Vector3 _target;
        float _angle, _radius;
        Vector3 _direction;
        Vector3 _basePosition;

        // Tant que la position n'est pas dans les bounds
        do
        {
            // Valeur de l'angle en radiant
            _angle = GenerateRandomAngle();

            // Conversion direction : angle (rad) vers x, y, z
            _direction = new Vector3(Mathf.Cos(_angle), 0.0f, Mathf.Sin(_angle)).normalized;
            float _randomR;
            // A wanted strong shot always uses the minimum range, so it lands closest to the human
            // player; other shots use a uniform radius between min and max.
            if (_wantStrongShoot)
            { 

                _randomR = _iAData.targetRangeMin;
            }
            else
            {
                _randomR = Random.Range(_iAData.targetRangeMin, _iAData.targetRangeMax);
            }
            _radius = _randomR;

            // Position de la cible finale estimée
            _basePosition = humanPlayer.transform.position + _direction * _radius;
            // The planar sample is passed to GeometryHelper.ExtendPosition with the ball's
            // position and given the height of ball.ShotTarget.
            _target = GeometryHelper.WithHeight(GeometryHelper.ExtendPosition(GeometryHelper.ToPlanar(_basePosition), ball.transform.position, ball), ball.ShotTarget.y);

            // Despite its name, isBackHand means acceptance: on a serve the point must be inside
            // the court side, and in a rally its zone must be Backhand.
            if (isService)
            { 
                isBackHand = player.SecondaryField.IsInsideCourtSide(_target, player.IsLocked);
            }
            else
            {
                isBackHand = player.SecondaryField.GetZone(_target) == ActionType.Backhand;
            }

            // The check runs before the loop test, so the eleventh pass returns the base class
            // target even if its own sample would have been accepted.
            if (failsafecontingency++ >= 10)
            {
                return base.PickTargetPosition(isService);
            }

        } while (isBackHand == false);

        return _target;
    }

    
	/// <summary>
	/// Measures the unsigned angle between the ball's offset from the other player and the x-axis
	/// line between the players. It turns that into a 0–360 bearing by the ball's z side, which is
	/// swapped when mirrored, then adds 90 ± 40 degrees and, on a coin toss, 180 more.
	/// </summary>
	private float GenerateRandomAngle()
	{
        Vector3 targetParabolePosition = GeometryHelper.Flatten(ball.transform.position - player.OtherPlayer.transform.position);
        // delta x
        Vector3 characterToNet = new Vector3(player.transform.position.x - player.OtherPlayer.transform.position.x, 0.0f, 0.0f);
        // find angle
        float dot = Vector3.Angle(targetParabolePosition, characterToNet);
        if (player.IsMirrored)
        {
            if (player.OtherPlayer.transform.position.z > ball.transform.position.z)
                dot = 360.0f - dot;

        }
        else if (!player.IsMirrored)
        {
            if (player.OtherPlayer.transform.position.z < ball.transform.position.z)
                dot = 360.0f - dot;
        }
        float degRand = Random.Range(90.0f - _angularFactor / 2.0f, 90.0f + _angularFactor / 2.0f) + dot;

		if (Random.value > 0.5f)
			degRand += 180.0f;

        // The sum lies between 50 and 670, so only the subtraction branch runs, and at most once.
        // For example, 300 + 130 + 180 = 610 becomes 250.
        while (degRand >= 360.0f || degRand < 0.0f)
        {
            if (degRand >= 360.0f)
            {
                degRand -= 360.0f;
            }
            else if (degRand < 0.0f)
            {
                degRand += 360.0f;
            }
        }
        // Conversion degr vers rad

        return degRand * Mathf.Deg2Rad;
	}

    private Vector3 GetPositionFar()
    {
        Vector3 _position = Vector3.zero;

        // Picks x 75–100% of the way from botCenter to topLeft and z 0–20% along the top edge,
        // then puts z on the side opposite the player, choosing at random when the player is at z
        // = 0.
        _position.x = Mathf.Lerp(player.SecondaryField.botCenter.x, player.SecondaryField.topLeft.x, Random.Range(0.75f, 1.0f));
        _position.z = Mathf.Lerp(player.SecondaryField.topLeft.z, player.SecondaryField.topRight.z, Random.Range(0.0f, 0.2f));
        if (player.transform.position.z > 0.0f && _position.z > 0.0f || player.transform.position.z < 0.0f && _position.z < 0.0f)
        {
            _position.z *= -1;
        }
        else if (player.transform.position.z == 0.0f)
        {
            if (UnityEngine.Random.value > 0.5f)
            {
                _position.z *= -1;
            }
        }

        return _position;
    }

    private Vector2 PlannedReceptionPosition()
    {
        // The angle is uniform and the distance is targetRangeMax times Random.value around the
        // human player. Because the distance factor is linear, samples cluster toward the centre.
        float _angle = UnityEngine.Random.Range(0.0f, 2.0f * UnityEngine.Mathf.PI);
        float _xDir = UnityEngine.Mathf.Cos(_angle);
        float _yDir = UnityEngine.Mathf.Sin(_angle);
        float _distCoeff = Random.value;

        return GeometryHelper.ToPlanar(_joueur.transform.position) + new Vector2(_xDir * _iAData.targetRangeMax * _distCoeff, _yDir * _iAData.targetRangeMax * _distCoeff);
    }

    internal override void ResetState()
    {
        // With the count back at 0, the next WillStrongShoot call returns false again.
        strongShootCount = 0;
        _strongShootIndex = 0;
        base.ResetState();
    }



    internal override bool IsMissed
    {
        get
        {
            return _didFail;
        }
    }

    internal override float GetPowerRatio()
    {
        return _strongShootCoeff;
    }
}
