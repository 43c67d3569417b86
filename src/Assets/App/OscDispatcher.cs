/*
 * Connects OSC traffic to game callbacks. Links call EnqueueMessage, and the queue is locked
 * because the reader thread adds to it while the main thread takes from it. NetworkManager.Update
 * calls ProcessPendingMessages, which sends each message back through Network.DispatchMessage to
 * the handlers that RegisterProtocolHandlers installed. Each handler checks Network.IsServer, so
 * an address acts on only one side, and it forwards to one of the public delegate fields when that
 * field is set. The Send helpers add AddressPrefix and go out through Network.SendMessage, where
 * client id -1 means the main link. Network must be set before any of this is used; NetworkManager
 * sets it when it creates the dispatcher.
 */
using System.Collections.Generic;

namespace App
{
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;

	internal class OscDispatcher
	{
		internal Queue<OscMessage> PendingMessages;
		
		internal OscDispatcher.ValueChangedHandler ValueHandler;

		internal delegate void ValueChangedHandler(float val);
		
		internal OscDispatcher.ClientIdHandler ClientIdNotifier;

		internal delegate void ClientStateHandler(int val, bool up);

		/// <summary>
		/// Zero or less means no limit. It is never set here, so it stays 0 and each call drains
		/// the whole queue.
		/// </summary>
		protected int PollLimit;

		protected string AddressPrefix;
		
		internal OscDispatcher.ClientStateHandler ClientStateNotifier;

		internal delegate void ClientIdHandler(int val);
		
		internal OscDispatcher.ClientDataHandler ClientDataNotifier;

		internal delegate void ClientMessageHandler(int a_id, MovementKind a_movement, DirectionKind a_direction);
		
		internal NetworkManager.VoidEventHandler ConnectHandler;

		internal delegate void ClientDataHandler(int a_clientId, MovementKind a_movement, ExtraSensor a_data);
		
		internal NetworkManager.VoidEventHandler DisconnectHandler;
		
		internal OscDispatcher.ClientIdHandler ReadyHandler;
		
		internal OscDispatcher.ClientIdHandler JoinedHandler;
		
		internal NetworkManager.VoidEventHandler StartHandler;
		
		internal NetworkManager.VoidEventHandler StopHandler;
		
		internal NetworkManager.VoidEventHandler ReadyCheckHandler;
		
		internal OscDispatcher.ClientIdHandler ResumeHandler;
		
		internal NetworkManager.VoidEventHandler ExitHandler;
		
		internal NetworkManager.VoidEventHandler StartGameHandler;
		
		public OscDispatcher()
		{
			this.PendingMessages = new Queue<OscMessage>();
			this.AddressPrefix = string.Empty;
		}

		internal NetworkManager Network;

		internal delegate void SwingHandler(int clientId, ActionType side, float power);

		internal SwingHandler SwingReceived;

		// Osc reader thread: keep the message for the main thread.
		internal void EnqueueMessage(OscMessage message)
		{
			lock (this.PendingMessages)
			{
				this.PendingMessages.Enqueue(message);
			}
		}

		// Main thread, each frame: hand the pending messages to their address handlers.
		internal void ProcessPendingMessages()
		{
			int count = 0;
			// With a limit, for example PollLimit 5 and 12 queued messages, this call handles 5
			// and the other 7 wait for later calls.
			while (this.PollLimit <= 0 || count < this.PollLimit)
			{
				OscMessage message;
				// The lock covers only the dequeue, so handlers run unlocked and the reader thread
				// can keep adding messages meanwhile.
				lock (this.PendingMessages)
				{
					if (this.PendingMessages.Count == 0)
						break;
					message = this.PendingMessages.Dequeue();
				}
				++count;
				this.Network.DispatchMessage(message);
			}
		}

		internal void RegisterProtocolHandlers(int clientId)
		{
			// The two arrays are matched by position, so the address at index i gets the handler
			// at index i; they must keep the same length and order.
			string[] addresses = { "/connect", "/accept", "/ping", "/join", "/joined", "/ready", "/readycheck", "/rejoin", "/start", "/tv", "/event", "/swing" };
			AddressHandler[] handlers = { OnConnect, OnAccept, OnPing, OnJoin, OnJoined, OnReady, OnReadyCheck, OnRejoin, OnStart, OnTv, OnEvent, OnSwing };
			for (int i = 0; i < addresses.Length; ++i)
			{
				// NetworkManager keeps only the first handler for each address, so calling this
				// again for a new client only hooks up that client's link.
				this.Network.RegisterAddressHandler(this.AddressPrefix + addresses[i], handlers[i], clientId);
			}
		}

		internal void SendConnectRequest()
		{
			this.Send("/connect", -1);
		}

		internal void SendConnectAccepted(int clientId)
		{
			this.Send("/accept", clientId);
		}

		internal void SendKeepAlive(int clientId)
		{
			this.Send("/ping", clientId);
		}

		internal void SendJoinRequest(int clientId)
		{
			this.Send("/join", clientId);
		}

		internal void SendRejoinRequest(int clientId)
		{
			this.Send("/rejoin", clientId);
		}

		internal void SendReadyCheck()
		{
			// /ready is sent on the main link and is handled by OnReady on the server, which
			// reports the sender's client id.
			this.Send("/ready", -1);
		}

		internal void SendEvent(string evt, string arg, int clientId)
		{
			this.Send("/event", clientId, evt, arg);
		}

		internal void SetReady(int clientId)
		{
			// /readycheck is handled by OnReadyCheck on a client, which raises ReadyCheckHandler.
			this.Send("/readycheck", clientId);
		}

		internal void SelectDeviceByID(int clientId)
		{
			this.Send("/select", clientId);
		}

		private void Send(string address, int clientId, params object[] args)
		{
			this.Network.SendMessage(new OscPayload(this.AddressPrefix + address, args), clientId);
		}

		// Any message from a client proves its link alive (server links only send, the listener receives).
		private int ClientIdOf(OscMessageArgs args)
		{
			Osc link = this.Network.GetClientByIp(args.SenderIp);
			if (link != null)
				link.MarkAlive();
			// Returns -1 when the sender IP belongs to no known client.
			return this.Network.FindClientId(args.SenderIp);
		}

		private void OnConnect(OscMessageArgs args)
		{
			// Only unknown IPs are added, so a repeated /connect does not create a second id for
			// the same device.
			if (this.Network.IsServer && this.Network.FindClientId(args.SenderIp) < 0)
				this.Network.AddClient(args.SenderIp);
		}

		private void OnAccept(OscMessageArgs args)
		{
			if (!this.Network.IsServer)
				this.Network.MarkConnected();
		}

		private void OnPing(OscMessageArgs args)
		{
			if (this.Network.IsServer)
				this.ClientIdOf(args);
		}

		private void OnJoin(OscMessageArgs args)
		{
			if (this.Network.IsServer && this.ClientIdNotifier != null)
				this.ClientIdNotifier(this.ClientIdOf(args));
		}

		private void OnJoined(OscMessageArgs args)
		{
			if (!this.Network.IsServer && this.JoinedHandler != null)
				this.JoinedHandler(args.GetInt(1));
		}

		private void OnReady(OscMessageArgs args)
		{
			if (this.Network.IsServer && this.ReadyHandler != null)
				this.ReadyHandler(this.ClientIdOf(args));
		}

		private void OnReadyCheck(OscMessageArgs args)
		{
			if (!this.Network.IsServer && this.ReadyCheckHandler != null)
				this.ReadyCheckHandler();
		}

		private void OnRejoin(OscMessageArgs args)
		{
			if (this.Network.IsServer && this.ResumeHandler != null)
				this.ResumeHandler(this.ClientIdOf(args));
		}

		private void OnStart(OscMessageArgs args)
		{
			if (!this.Network.IsServer && this.StartGameHandler != null)
				this.StartGameHandler();
		}

		private void OnTv(OscMessageArgs args)
		{
			if (!this.Network.IsServer && this.ConnectHandler != null)
				this.ConnectHandler();
		}

		// "/event name arg": the TV asks the device to raise one of its events (e.g. BackToMenu).
		private void OnEvent(OscMessageArgs args)
		{
			// Only a client acts on this message; a server drops it.
			if (this.Network.IsServer)
				return;
			BKEventParameter parameter = new BKEventParameter();
			parameter.Sender = this;
			parameter.StringValue = args.GetString(2);
			// Argument 1 is the event name and argument 2 is its string value, which goes into the
			// parameter's StringValue.
			ServiceLocator<GameContext>.ServiceContainer.Events.TriggerEvent(args.GetString(1), parameter);
		}

		// "/swing side power": the phone used as a racket swung (side: ActionType value, power 0..1).
		private void OnSwing(OscMessageArgs args)
		{
			// ClientIdOf runs before the server check, so any /swing also refreshes the sender's
			// keep-alive.
			int clientId = this.ClientIdOf(args);
			if (this.Network.IsServer && this.SwingReceived != null)
				this.SwingReceived(clientId, (ActionType)args.GetInt(1), args.GetFloat(2));
		}
	}
}
