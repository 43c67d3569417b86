using UnityEngine;

using App;

// A controller fed by a person (touch, camera, phone...): shows where the shot will land.
abstract class AHumanController : AController
{
    public Transform marker;

    // The human aims at the opponent's backhand zone.
    internal bool IsBackHandShot
    {
        get
        {
            Field field = player.SecondaryField;
            return field.GetZone(new Vector3(field.midCenter.x, 0.0f, GetTargetZ())) == ActionType.Backhand;
        }
    }

    internal override bool IsHuman
    {
        get { return true; }
    }

    internal virtual void Awake()
    {
        // enabled by Player.ChooseController once the match is set up
        enabled = false;
        HideMarker();
    }

    protected virtual void Start()
    {
        HideMarker();
    }

    internal virtual void Update()
    {
        UpdateMarker();
    }

    protected virtual void UpdateMarker()
    {
        if (ball != null && ball.isPointScored)
        {
            HideMarker();
        }
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        HideMarker();
    }

    protected void HideMarker()
    {
        if (marker != null && marker.gameObject.activeSelf)
        {
            marker.gameObject.SetActive(false);
        }
    }
}
