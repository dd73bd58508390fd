// Stand-in for UnityEngine's Camera, ParticleSystem, Collider/BoxCollider and the Android bridge (AndroidJavaObject/AndroidJavaClass, no device here).
using System;
using System.Linq;

namespace UnityEngine
{
	// Screen and world points map one to one.
	public class Camera : Behaviour
	{
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class ParticleSystem : Component
	{
		bool playing, paused;
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing && !paused; } }
		public void Play() { playing = true; paused = false; }
		public void Pause() { paused = playing; playing = false; }
		public void Stop() { playing = paused = false; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }

	// There is no Android device: every call is written to the console and answers the default (a Java object answers a stand-in object).
	public class AndroidJavaObject : IDisposable
	{
		readonly string name;

		public AndroidJavaObject(string className, params object[] args) { name = className; }

		T Log<T>(string what, string member, object[] args)
		{
			Debug.Log("Android " + name + "." + what + " " + member + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a + "")) + ") (no device)");
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name + "." + member) : default(T);
		}

		public void Call(string methodName, params object[] args) { Log<object>("Call", methodName, args); }
		public T GetStatic<T>(string fieldName) { return Log<T>("GetStatic", fieldName, null); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
