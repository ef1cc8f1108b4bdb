// Stand-in for the Unity engine's coroutine yields (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, CustomYieldInstruction) and their stepping.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>
	/// Unlike Unity's CustomYieldInstruction, this one does not implement IEnumerator; Ready only
	/// polls keepWaiting, so nothing here drives it as an enumerator.
	/// </summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		int frame;
		double resumeAt;
		internal bool endOfFrame;
		object waitFor;
		Coroutine waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			this.owner = owner;
			this.routine = routine;
			this.method = method;
		}

		// Due in the frame's coroutine pass: the yield was made in an earlier frame and its wait is over.
		internal bool Ready
		{
			get
			{
				if (done || endOfFrame || waitFor is Coroutine || frame >= Time.frameCount)
					return false;
				if (waitFor != null)
					return !((CustomYieldInstruction)waitFor).keepWaiting;
				return Time.now >= resumeAt - 1e-6;
			}
		}

		internal void Step()
		{
			waitFor = null;
			endOfFrame = false;
			resumeAt = 0;
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Host.Report(e);
				more = false;
			}
			if (done)
				return;
			if (!more)
			{
				Finish();
				return;
			}
			frame = Time.frameCount;
			object current = routine.Current;
			if (current is WaitForSeconds)
				resumeAt = Time.now + ((WaitForSeconds)current).seconds;
			else if (current is WaitForEndOfFrame)
				endOfFrame = true;
			else if (current is CustomYieldInstruction)
				waitFor = current;
			else if (current is Coroutine || current is IEnumerator)
			{
				Coroutine inner = current as Coroutine;
				if (inner == null)
					inner = owner.StartCoroutine((IEnumerator)current);
				if (inner != null && !inner.done)
				{
					waitFor = inner;
					inner.waiter = this;
				}
			}
		}

		internal void Stop()
		{
			done = true;
			Host.coroutines.Remove(this);
		}

		// The one waiting on this coroutine goes on at once.
		void Finish()
		{
			Stop();
			Coroutine next = waiter;
			waiter = null;
			if (next != null && !next.done && next.waitFor == this)
				next.Step();
		}
	}
}
