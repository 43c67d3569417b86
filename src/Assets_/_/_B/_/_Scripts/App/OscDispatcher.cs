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

		protected int PollLimit;

		protected string AddressPrefix;
		
		internal OscDispatcher.ClientStateHandler ClientStateNotifier;

		internal delegate void ClientIdHandler(int val);
		
		internal OscDispatcher.ClientDataHandler ClientDataNotifier;

		internal delegate void ClientMessageHandler(int a_id, MovementKind a_movement, DirectionKind a_direction);
		
		internal ParticleSpawnHandler ConnectHandler;

		internal delegate void ClientDataHandler(int a_clientId, MovementKind a_movement, ExtraSensor a_data);
		
		internal ParticleSpawnHandler DisconnectHandler;
		
		internal OscDispatcher.ClientIdHandler ReadyHandler;
		
		internal OscDispatcher.ClientIdHandler ErrorHandler;
		
		internal ParticleSpawnHandler StartHandler;
		
		internal ParticleSpawnHandler StopHandler;
		
		internal ParticleSpawnHandler PauseHandler;
		
		internal OscDispatcher.ClientIdHandler ResumeHandler;
		
		internal ParticleSpawnHandler ExitHandler;
		
		internal ParticleSpawnHandler ResetHandler;
		
		public OscDispatcher()
		{
			this.PendingMessages = new Queue<OscMessage>();
			this.AddressPrefix = string.Empty;
			return;
		}
	}
}
