using System;
using UnityEngine;

using App;

internal class NetworkController : AHumanController
{
    protected float shootTimer = 0.0f;
    protected bool isLinked = false;

    protected float powerRatio;

    private ActionType clientSwingSide;

    protected int PlayerIndex { get { return player.playerIndex; } }
    protected int RosterSlot { get { return ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetSlot(player.playerIndex).Index; } }

    internal override void Awake()
    {
        base.Awake();
    }

    void OnDestroy()
    {
    }

    internal override void Update()
    {
        shootTimer += Time.deltaTime;

        base.Update();
    }

    void DidShoot()
    {
        if (shootTimer > 0.1f)
        {
            ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent("Action", CreateEventParameter(this.player, clientSwingSide));
            shootTimer = 0.0f;
        }
    }

    internal override float GetPowerRatio()
    {
        return powerRatio;
    }
}
