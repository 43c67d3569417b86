/*
 * Drives a human player from swings sent by networked clients. The handler subscribes to the
 * dispatcher's SwingReceived event in Awake and unsubscribes in OnDestroy. A swing is accepted
 * only if this controller is enabled, its player has a roster slot and the sender id equals that
 * slot's Index. It then stores the side and power and raises Action, at most once every 0.1 s.
 */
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
        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.SwingReceived += OnSwingReceived;
    }

    void OnDestroy()
    {
        ServiceLocator<GameContext>.ServiceContainer.Network.Dispatcher.SwingReceived -= OnSwingReceived;
    }

    // A phone swung: the one in this player's room slot hits.
    private void OnSwingReceived(int clientId, ActionType side, float power)
    {
        if (!enabled || ServiceLocator<GameContext>.ServiceContainer.PlayerContext.GetSlot(PlayerIndex) == null || clientId != RosterSlot)
            return;
        clientSwingSide = side;
        powerRatio = power;
        DidShoot();
    }

    internal override void Update()
    {
        shootTimer += Time.deltaTime;

        base.Update();
    }

    void DidShoot()
    {
        // A swing less than 0.1 s after the last accepted one raises no event, though its side and
        // power have already overwritten the stored values.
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
