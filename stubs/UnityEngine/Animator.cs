// Stand-in for UnityEngine: Animator (parameters, states, clip events), AnimatorStateInfo and StateMachineBehaviour.
// The states and the clips' events are art data held by the asset in Unity: the host declares them
// (AddState, AddClipEvent, AddStateBehaviour) and the stand-in plays them over time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateTag;

		public float normalizedTime { get; internal set; }

		public bool IsTag(string tag)
		{
			return stateTag != null && tag == stateTag;
		}
	}

	public class Animator : Behaviour
	{
		private sealed class State
		{
			internal string Name, Tag, Trigger, Next;
			internal float Length;
			internal readonly List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();
		}

		private sealed class ClipEvent
		{
			internal string Trigger, Message;
			internal float Delay;
		}

		private sealed class PendingEvent
		{
			internal string Message;
			internal float Remaining;
		}

		private List<State> states = new List<State>();
		private List<ClipEvent> clipEvents = new List<ClipEvent>();
		[NonSerialized] private readonly HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] private readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		[NonSerialized] private readonly List<PendingEvent> pending = new List<PendingEvent>();
		[NonSerialized] private State current;
		[NonSerialized] private float stateTime;
		public float speed = 1f;

		// Host: a state of the controller. The first one declared is the default state. "trigger" enters it (from any
		// state); when it has played "length" seconds (at speed 1) it goes on to "next", if any.
		public void AddState(string name, string tag = "", float length = 1f, string trigger = null, string next = null)
		{
			states.Add(new State { Name = name, Tag = tag, Length = length > 0f ? length : 1f, Trigger = trigger, Next = next });
			if (current == null)
				EnterState(states[0]);
		}

		// Host: an animation event of a clip: "delay" seconds (animation time) after "trigger" is set, the animator's
		// GameObject and its parents receive "message" (SendMessageUpwards, no receiver required).
		public void AddClipEvent(string trigger, float delay, string message)
		{
			clipEvents.Add(new ClipEvent { Trigger = trigger, Delay = delay, Message = message });
		}

		// Host: a StateMachineBehaviour attached to a state.
		public void AddStateBehaviour(string stateName, StateMachineBehaviour behaviour)
		{
			State s = states.Find(x => x.Name == stateName);
			if (s == null)
				throw new ArgumentException("No state " + stateName);
			s.Behaviours.Add(behaviour);
			if (s == current)
				behaviour.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
		}

		public void SetTrigger(string name)
		{
			foreach (ClipEvent e in clipEvents)
				if (e.Trigger == name)
					pending.Add(new PendingEvent { Message = e.Message, Remaining = e.Delay });
			State s = states.Find(x => x.Trigger == name);
			if (s != null)
			{
				triggers.Remove(name);
				EnterState(s);
			}
			else
				triggers.Add(name);
		}

		public void SetInteger(string name, int value) { ints[name] = value; }

		// Back to the default state with default parameters; pending events are dropped and the states' behaviours
		// are made afresh (as Unity binds new instances from the controller asset).
		public void Rebind()
		{
			foreach (State s in states)
				for (int i = 0; i < s.Behaviours.Count; i++)
					s.Behaviours[i] = (StateMachineBehaviour)Activator.CreateInstance(s.Behaviours[i].GetType(), true);
			triggers.Clear();
			ints.Clear();
			pending.Clear();
			current = null;
			if (states.Count > 0)
				EnterState(states[0]);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			var info = new AnimatorStateInfo();
			if (current != null)
			{
				info.stateTag = current.Tag;
				info.normalizedTime = stateTime / current.Length;
			}
			return info;
		}

		// As Unity: an Animator that is enabled again starts over from its default state.
		private void OnEnable()
		{
			Rebind();
		}

		private void EnterState(State s)
		{
			current = s;
			stateTime = 0f;
			AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
			foreach (StateMachineBehaviour b in s.Behaviours.ToArray())
				b.OnStateEnter(this, info, 0);
		}

		internal override void EngineFrame(float deltaTime)
		{
			float dt = deltaTime * speed;
			foreach (PendingEvent e in pending.ToArray())
			{
				e.Remaining -= dt;
				if (e.Remaining <= 0f && pending.Remove(e))
					gameObject.SendMessageUpwards(e.Message, SendMessageOptions.DontRequireReceiver);
			}
			if (current == null)
				return;
			stateTime += dt;
			State s = current;
			AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
			foreach (StateMachineBehaviour b in s.Behaviours.ToArray())
				b.OnStateUpdate(this, info, 0);
			if (current == s && stateTime >= s.Length && s.Next != null)
			{
				State next = states.Find(x => x.Name == s.Next);
				if (next != null)
					EnterState(next);
			}
		}
	}
}
