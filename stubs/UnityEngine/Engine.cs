// Stand-in for the Unity engine, which can't be had here: the scene and its frame loop, in Unity's order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static int frames;

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public float resumeTime;
		}

		/// <summary>Drops every object and sets the time to 0, as loading a scene does.</summary>
		public static void NewScene() {
			objects.Clear();
			destroyed.Clear();
			routines.Clear();
			Physics2D.contacts.Clear();
			frames = 0;
			Time.time = 0f;
		}

		/// <summary>One frame of 0.02 s.</summary>
		public static void Step() {
			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
			// Awake waits for the next Step here; Unity calls it as soon as an active object gets
			// the component or is instantiated.
			foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken)) {
				b.awoken = true;
				Call(b, "Awake", null);
			}
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started)) {
				b.started = true;
				Call(b, "Start", null);
			}
			// One FixedUpdate runs per Step and time moves by exactly 0.02 s, unlike Unity, where
			// frames vary in length and can hold several FixedUpdates or none.
			foreach (MonoBehaviour b in behaviours) SendMessage(b, "FixedUpdate");
			Physics2D.Simulate();
			foreach (MonoBehaviour b in behaviours) SendMessage(b, "Update");
			foreach (Routine r in routines.ToArray().Where(r => Time.time >= r.resumeTime - 0.001f)) Resume(r);
			foreach (GameObject g in destroyed) Remove(g);
			destroyed.Clear();
			routines.RemoveAll(r => !objects.Contains(r.owner.gameObject));
			frames++;
			Time.time = frames * Time.deltaTime;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine { owner = owner, body = body };
			routines.Add(routine);
			Resume(routine);
		}

		static void Resume(Routine routine) {
			if (routine.body.MoveNext()) {
				routine.resumeTime = Time.time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0f);
			} else {
				routines.Remove(routine);
			}
		}

		static void Remove(GameObject g) {
			objects.Remove(g);
			foreach (Transform child in g.transform.children) Remove(child.gameObject);
		}

		/// <summary>Goes by name to each enabled MonoBehaviour of the active object that declares the method, private ones too.</summary>
		internal static void SendMessage(GameObject target, string methodName, object argument) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>()) SendMessage(b, methodName, argument);
		}

		static void SendMessage(MonoBehaviour b, string methodName, object argument = null) {
			if (b.enabled && b.gameObject.activeInHierarchy) Call(b, methodName, argument);
		}

		static void Call(MonoBehaviour b, string methodName, object argument) {
			MethodInfo method = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(b, argument == null ? null : new[] { argument });
		}
	}
}
