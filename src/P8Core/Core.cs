using System;
using System.Collections.Generic;
using UnityEngine;

namespace P8Core
{
	/// <summary>
	/// The scene stack. LoadScene loads a scene over the current one and remembers where it came from; GoBack returns;
	/// sub-scenes are loaded additively on top, each under a root object named after its scene.
	/// </summary>
	public class Core : P8Component
	{
		static Core _instance = null;

		/// <summary>
		/// _scenes is the back stack, current scene last. _trace records every load and is never
		/// trimmed. _hosts maps a sub-scene to the scene current when it was added.
		/// </summary>
		readonly List<string> _scenes = new List<string>();
		readonly List<string> _subScenes = new List<string>();
		readonly Queue<string> _trace = new Queue<string>();
		string _loading = null;
		readonly Dictionary<string, string> _hosts = new Dictionary<string, string>();

		public event Action OnLoadLevel;
		public event Action OnLevelLoaded;

		public static Core SINGLETON {
			get { return _instance; }
		}

		public string CurrentScene {
			// An empty stack falls back to Unity's loaded level name.
			get { return _scenes.Count > 0 ? _scenes[_scenes.Count - 1] : Application.loadedLevelName; }
		}

		public string CurrentSubScene {
			get { return _subScenes.Count > 0 ? _subScenes[_subScenes.Count - 1] : null; }
		}

		/// <summary>Every scene loaded, oldest first.</summary>
		public Queue<string> TraceScenesQueue {
			get { return _trace; }
		}

		void Awake()
		{
			// A duplicate arriving with a reloaded scene destroys itself; the first instance
			// survives loads through DontDestroyOnLoad.
			if (_instance != null && _instance != this) {
				Destroy(gameObject);
				return;
			}
			_instance = this;
			DontDestroyOnLoad(gameObject);
			if (!string.IsNullOrEmpty(Application.loadedLevelName)) {
				_scenes.Add(Application.loadedLevelName);
				_trace.Enqueue(Application.loadedLevelName);
			}
		}

		protected override void OnDestroy()
		{
			if (_instance == this)
				_instance = null;
			base.OnDestroy();
		}

		public void LoadScene(string name)
		{
			LoadScene(name, 0f);
		}

		/// <summary>Loads the scene after time seconds (the fade).</summary>
		public void LoadScene(string name, float time)
		{
			// The name is pushed and OnLoadLevel raised before the delay, so CurrentScene already
			// reports the new scene during the fade.
			_scenes.Add(name);
			_trace.Enqueue(name);
			_loading = name;
			if (OnLoadLevel != null)
				OnLoadLevel();
			// A pending delayed load is cancelled, so only the latest request loads.
			CancelInvoke("DoLoad");
			if (time > 0f)
				Invoke("DoLoad", time);
			else
				DoLoad();
		}

		void DoLoad()
		{
			// A single-scene load unloads additive scenes, so their list is emptied to match.
			_subScenes.Clear();
			Application.LoadLevel(_loading);
		}

		void OnLevelWasLoaded(int level)
		{
			if (OnLevelLoaded != null)
				OnLevelLoaded();
		}

		/// <summary>Forgets the current scene, so that the next one loaded takes its place.</summary>
		public void PopScene()
		{
			if (_scenes.Count > 0)
				_scenes.RemoveAt(_scenes.Count - 1);
		}

		/// <summary>Returns to the previous scene.</summary>
		public void GoBack()
		{
			// Does nothing with fewer than two scenes.
			if (_scenes.Count < 2)
				return;
			// Pops the current scene and then the previous one too, because LoadScene pushes it
			// back. E.g. [Menu, Map, Level] loads Map and leaves [Menu, Map].
			PopScene();
			string previous = CurrentScene;
			PopScene();
			LoadScene(previous);
		}

		/// <summary>Returns to the named scene (or the scene that held it as a sub-scene), dropping what was loaded after it; loads it in place of the current one when it was not visited.</summary>
		public void GoBack(string name)
		{
			string host;
			// A sub-scene name resolves to its host only when the name itself is not on the stack.
			if (!_scenes.Contains(name) && _hosts.TryGetValue(name, out host))
				name = host;
			int index = _scenes.LastIndexOf(name);
			// Drops the scene and everything above it, and LoadScene pushes it back. E.g.
			// GoBack("A") on [A, B, C] leaves [A]. An unknown name takes the current scene's
			// place.
			if (index >= 0)
				_scenes.RemoveRange(index, _scenes.Count - index);
			else
				PopScene();
			LoadScene(name);
		}

		public void CleanScenesStack()
		{
			string current = CurrentScene;
			_scenes.Clear();
			if (!string.IsNullOrEmpty(current))
				_scenes.Add(current);
		}

		public void AddSubScene(string name)
		{
			// Remembered so GoBack(name) can return to the host scene.
			_hosts[name] = CurrentScene;
			_subScenes.Add(name);
			Application.LoadLevelAdditive(name);
		}

		/// <summary>Removes the top sub-scene; false when there was none.</summary>
		public bool RemoveSubScene()
		{
			if (_subScenes.Count == 0)
				return false;
			string name = CurrentSubScene;
			_subScenes.RemoveAt(_subScenes.Count - 1);
			// Relies on the sub-scene's root object having the scene's name. GameObject.Find
			// returns the first active match.
			GameObject root = GameObject.Find(name);
			if (root != null)
				Destroy(root);
			return true;
		}
	}
}
