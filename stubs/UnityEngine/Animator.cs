// Stand-in for UnityEngine.Animator: there are no clips, so a state is a name whose normalizedTime advances
// with time over the state's length (its clip's length when the controller names one, else 1 s);
// the StateMachineBehaviours attached to a state get OnStateEnter/Update/Exit while that state plays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

	public class Animator : Behaviour
	{
		static readonly List<Animator> s_All = new List<Animator>();
		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();

		RuntimeAnimatorController m_Controller;
		Built m_Built;
		string m_State;
		float m_Time;
		bool m_Entered;
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();

		public Animator() { lock (s_All) s_All.Add(this); }

		public float speed { get; set; } = 1f;
		public AnimatorUpdateMode updateMode { get; set; }
		public bool applyRootMotion { get; set; }
		// There are no clips, so root motion moves nothing.
		public Vector3 deltaPosition { get { return Vector3.zero; } }
		public Quaternion deltaRotation { get { return Quaternion.identity; } }

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				if (ReferenceEquals(m_Controller, value)) return;
				m_Controller = value;
			}
		}

		// this animator's own copies of its controller's behaviours, by state (not serialized: a clone makes its own)
		sealed class Built
		{
			internal RuntimeAnimatorController controller;
			internal readonly Dictionary<string, StateMachineBehaviour[]> states = new Dictionary<string, StateMachineBehaviour[]>();
		}

		Built Behaviours()
		{
			if (m_Built == null || !ReferenceEquals(m_Built.controller, m_Controller))
			{
				m_Built = new Built { controller = m_Controller };
				if (m_Controller != null)
					foreach (var p in m_Controller.states)
						m_Built.states[p.Key] = p.Value.Select(b => (StateMachineBehaviour)b.CloneShallow()).ToArray();
			}
			return m_Built;
		}

		StateMachineBehaviour[] StateBehaviours(string state)
		{
			StateMachineBehaviour[] b;
			return state != null && Behaviours().states.TryGetValue(state, out b) ? b : new StateMachineBehaviour[0];
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				lock (s_Names) s_Names[h] = name;
				return h;
			}
		}

		static string Short(string name)
		{
			int i = name.LastIndexOf('.');
			return name.StartsWith("Base Layer.") ? name.Substring(11) : name;
		}

		float StateLength(string state)
		{
			if (m_Controller != null)
				foreach (AnimationClip c in m_Controller.animationClips)
					if (c != null && c.name == state && c.length > 0f) return c.length;
			return 1f;
		}

		/// <summary>There are no clips: every named state exists.</summary>
		public bool HasState(int layerIndex, int stateID) { return true; }
		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			string s = Short(stateName);
			if (s == m_State && float.IsNegativeInfinity(normalizedTime)) return;
			Enter(s, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}
		public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			string n;
			// A hash that StringToHash has not returned in this process is dropped without a
			// message. Unity looks the hash up in the controller and warns when no state has it.
			lock (s_Names) if (!s_Names.TryGetValue(stateNameHash, out n)) return;
			Play(n, layer, normalizedTime);
		}
		public void PlayInFixedTime(string stateName) { PlayInFixedTime(stateName, -1, float.NegativeInfinity); }
		public void PlayInFixedTime(string stateName, int layer) { PlayInFixedTime(stateName, layer, float.NegativeInfinity); }
		public void PlayInFixedTime(string stateName, int layer, float fixedTime)
		{
			string s = Short(stateName);
			if (s == m_State && float.IsNegativeInfinity(fixedTime)) return;
			Enter(s, float.IsNegativeInfinity(fixedTime) ? 0f : fixedTime / StateLength(s));
		}
		public void CrossFade(string stateName, float normalizedTransitionDuration) { CrossFade(stateName, normalizedTransitionDuration, -1, float.NegativeInfinity); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { CrossFade(stateName, normalizedTransitionDuration, layer, float.NegativeInfinity); }
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset)
		{
			// The transition duration is ignored: the old state exits and the new one takes over
			// at once. Unity blends over the duration and calls OnStateExit only when the
			// transition ends.
			Enter(Short(stateName), float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset);
		}
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration) { CrossFadeInFixedTime(stateName, fixedTransitionDuration, -1, 0f); }
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer) { CrossFadeInFixedTime(stateName, fixedTransitionDuration, layer, 0f); }
		public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer, float fixedTimeOffset)
		{
			string s = Short(stateName);
			Enter(s, fixedTimeOffset / StateLength(s));
		}

		void Enter(string state, float normalizedTime)
		{
			if (m_State != null && m_Entered)
			{
				AnimatorStateInfo old = GetCurrentAnimatorStateInfo(0);
				foreach (StateMachineBehaviour b in StateBehaviours(m_State)) Call(() => b.OnStateExit(this, old, 0));
			}
			m_State = state;
			m_Time = normalizedTime;
			m_Entered = false;
			if (m_Controller != null) m_Controller.Note(state);
		}

		static void Call(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		public void Stop() { }
		/// <summary>
		/// Only the state's time goes back to 0 here; Unity's Rebind also rebinds the animated
		/// properties and returns the state machine to its default state.
		/// </summary>
		public void Rebind() { m_Time = 0f; }

		public void Update(float deltaTime)
		{
			if (m_State == null) return;
			if (!m_Entered)
			{
				m_Entered = true;
				AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
				foreach (StateMachineBehaviour b in StateBehaviours(m_State)) Call(() => b.OnStateEnter(this, info, 0));
				if (m_Destroyed || !m_Entered) return;
			}
			else m_Time += deltaTime * speed / StateLength(m_State);
			AnimatorStateInfo now = GetCurrentAnimatorStateInfo(0);
			foreach (StateMachineBehaviour b in StateBehaviours(m_State)) Call(() => b.OnStateUpdate(this, now, 0));
		}

		internal static void StepAll(bool fixedStep)
		{
			Animator[] all;
			lock (s_All)
			{
				s_All.RemoveAll(a => a.m_Destroyed);
				all = s_All.ToArray();
			}
			foreach (Animator a in all)
			{
				if (!a.m_Live || a.m_Destroyed) continue;
				if ((a.updateMode == AnimatorUpdateMode.AnimatePhysics) != fixedStep) continue;
				a.Update(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string s = m_State ?? "";
			return new AnimatorStateInfo(s, m_Time, StateLength(s), speed);
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (m_State == null) return new AnimatorClipInfo[0];
			AnimationClip clip = m_Controller != null ? m_Controller.animationClips.FirstOrDefault(c => c != null && c.name == m_State) : null;
			if (clip == null) clip = new AnimationClip { name = m_State, length = StateLength(m_State) };
			return new[] { new AnimatorClipInfo(clip, 1f) };
		}

		public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return Behaviours().states.Values.SelectMany(b => b).OfType<T>().ToArray(); }

		/// <summary>
		/// Any name is stored, and a trigger stays set until ResetTrigger because no transition
		/// consumes it. Unity accepts only parameters the controller declares and clears a trigger
		/// when a transition uses it.
		/// </summary>
		public void SetTrigger(string name) { m_Params[name] = true; }
		public void ResetTrigger(string name) { m_Params.Remove(name); }
		public void SetBool(string name, bool value) { m_Params[name] = value; }
		public bool GetBool(string name) { object v; return m_Params.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
		public int GetInteger(string name) { object v; return m_Params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
	}

	public struct AnimatorStateInfo
	{
		readonly string m_Name;
		readonly float m_Time, m_Length, m_Speed;

		internal AnimatorStateInfo(string name, float normalizedTime, float length, float speed)
		{
			m_Name = name; m_Time = normalizedTime; m_Length = length; m_Speed = speed;
		}

		public bool IsName(string name) { return name == m_Name || name == "Base Layer." + m_Name; }
		public float normalizedTime { get { return m_Time; } }
		public float length { get { return m_Length; } }
		public float speed { get { return m_Speed; } }
		public float speedMultiplier { get { return 1f; } }
		/// <summary>
		/// These stay fixed whatever the controller holds; Unity reports each state's own looping,
		/// speed multiplier and tag.
		/// </summary>
		public bool loop { get { return false; } }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_Name); } }
		public int shortNameHash { get { return Animator.StringToHash(m_Name); } }
		public int nameHash { get { return fullPathHash; } }
		public int tagHash { get { return 0; } }
	}

	public struct AnimatorClipInfo
	{
		readonly AnimationClip m_Clip;
		readonly float m_Weight;
		internal AnimatorClipInfo(AnimationClip clip, float weight) { m_Clip = clip; m_Weight = weight; }
		public AnimationClip clip { get { return m_Clip; } }
		public float weight { get { return m_Weight; } }
	}

	// the controller asset: its clips, and the StateMachineBehaviours its states carry (by state name)
	public class RuntimeAnimatorController : Object
	{
		readonly List<AnimationClip> m_Clips = new List<AnimationClip>();
		internal readonly Dictionary<string, List<StateMachineBehaviour>> states = new Dictionary<string, List<StateMachineBehaviour>>();

		public void AddBehaviour(string state, StateMachineBehaviour behaviour)
		{
			List<StateMachineBehaviour> l;
			if (!states.TryGetValue(state, out l)) states[state] = l = new List<StateMachineBehaviour>();
			l.Add(behaviour);
		}

		public AnimationClip[] animationClips { get { return m_Clips.ToArray(); } }

		// a state that is played has a clip of that name (1 s unless set)
		internal void Note(string state)
		{
			// In Unity, animationClips lists only the clips the controller holds, and playing a
			// state never adds one.
			if (!m_Clips.Any(c => c != null && c.name == state)) m_Clips.Add(new AnimationClip { name = state, length = 1f });
		}
		public void AddClip(AnimationClip clip) { m_Clips.Add(clip); }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1f;
		public Vector3 averageSpeed { get; set; }
		public bool legacy { get; set; }
		public float frameRate { get; set; } = 30f;
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		// smooth step between neighbouring keys
		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					float t = (time - a.time) / (b.time - a.time);
					t = t * t * (3f - 2f * t);
					return a.value + (b.value - a.value) * t;
				}
			return keys[keys.Length - 1].value;
		}
	}

	public struct Keyframe
	{
		public float time;
		public float value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// legacy Animation: plays its clip for the clip's length
	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		float m_End = -1f;
		public bool isPlaying { get { return m_End >= 0f && Time.time < m_End; } }
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get { AnimationState s; if (!m_States.TryGetValue(name, out s)) m_States[name] = s = new AnimationState(); return s; }
		}
		public bool Play() { if (clip == null) return false; m_End = Time.time + clip.length / Mathf.Max(this[clip.name].speed, 0.0001f); return true; }
		/// <summary>
		/// The name is ignored and the default clip plays; Unity plays the named clip and returns
		/// false when there is none.
		/// </summary>
		public bool Play(string animation) { return Play(); }
		public void Stop() { m_End = -1f; }
	}

	public class AnimationState
	{
		public float speed { get; set; } = 1f;
	}
}
