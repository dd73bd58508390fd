// Stand-in for UnityEngine.MonoBehaviour with its coroutines (Coroutine, YieldInstruction, WaitForSeconds) and Invoke timers.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string name;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = EngineHost.FindMethod(GetType(), methodName, value != null);
			if (m != null) return Run((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}

		Coroutine Run(IEnumerator routine, string methodName)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { routine = routine, owner = this, name = methodName };
			EngineHost.Step(co);
			if (!co.done) EngineHost.coroutines.Add(co);
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (var co in EngineHost.coroutines) if (co.owner == this && co.name == methodName) co.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var co in EngineHost.coroutines) if (co.owner == this) co.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add(new Coroutine { owner = this, name = methodName, until = Time.time + time });
		}

		public void CancelInvoke() { EngineHost.invokes.RemoveAll(i => i.owner == this); }

		public void CancelInvoke(string methodName) { EngineHost.invokes.RemoveAll(i => i.owner == this && i.name == methodName); }
	}
}
