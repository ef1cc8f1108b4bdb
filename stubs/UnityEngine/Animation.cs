// Stand-in for the Unity engine's animation: Animation and its states, AnimationCurve and ParticleSystem keep values; nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public float time;
		public float length;
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float end;

		// Any clip name gives a state (of length 0 unless set).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					state.name = name;
					states[name] = state;
				}
				return state;
			}
		}

		/// <summary>
		/// Returns true even for a clip name never given a length, unlike Unity, which returns
		/// false when the animation has no such clip.
		/// </summary>
		public bool Play(string name)
		{
			AnimationState state = this[name];
			playing = name;
			end = Time.time + (state.length - state.time) / state.speed;
			return true;
		}

		/// <summary>
		/// The fade length is ignored in this stub and the clip starts at once, while Unity blends
		/// into it over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength)
		{
			Play(name);
		}

		public bool IsPlaying(string name)
		{
			return playing == name && Time.time < end;
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];

		// Linear between the keys, flat outside them; 0 without keys.
		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1];
					Keyframe b = keys[i];
					return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void Clear()
		{
		}
	}
}
