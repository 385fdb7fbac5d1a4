using System.Collections.Generic;
using UnityEngine;

namespace P8Core.P8Sound
{
	/// <summary>
	/// Plays the game's sounds and its music by name (clips from Resources). Volume scales both; Mute silences
	/// everything, and the choice is saved so that it holds from one run to the next. Stopping the music fades it
	/// out over FadeTime seconds unless told otherwise.
	/// </summary>
	public class SoundServer : P8Component
	{
		static SoundServer _instance = null;
		const string MUTE_KEY = "SOUND_MUTE";

		/// <summary>Seconds the music takes to fade out when stopped.</summary>
		public float FadeTime = 1f;

		readonly List<AudioSource> _sounds = new List<AudioSource>();
		AudioSource _music;
		bool _mute = false;
		bool _musicPaused = false;
		float _volume = 1f;
		float _fadeTotal = 0f;
		float _fadeLeft = 0f;

		public static SoundServer SINGLETON {
			get { return _instance; }
		}

		public bool IsMute {
			get { return _mute; }
		}

		public float Volume {
			set {
				_volume = value;
				if (_fadeLeft <= 0f)
					_music.volume = _volume;
			}
		}

		void Awake()
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			_music = NewSource("Music");
			_music.loop = true;
			_mute = PlayerPrefs.GetInt(MUTE_KEY, 0) == 1;
		}

		AudioSource NewSource(string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = transform;
			AudioSource source = go.AddComponent<AudioSource>();
			source.playOnAwake = false;
			return source;
		}

		public AudioSource PlaySound(string name)
		{
			return PlaySound(name, 1f);
		}

		/// <summary>Plays the named sound at volume (times Volume); null while muted.</summary>
		public AudioSource PlaySound(string name, float volume)
		{
			if (_mute)
				return null;
			AudioSource source = _sounds.Find(s => !s.isPlaying);
			if (source == null) {
				source = NewSource("Sound");
				_sounds.Add(source);
			}
			source.clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
			source.volume = Mathf.Clamp01(volume * _volume);
			source.Play();
			return source;
		}

		/// <summary>Stops the sound and forgets it.</summary>
		public void StopSound(ref AudioSource source)
		{
			if (source != null)
				source.Stop();
			source = null;
		}

		/// <summary>Plays the named music in a loop, in place of the one playing.</summary>
		public void PlayMusic(string name)
		{
			_fadeLeft = 0f;
			_music.clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
			_music.volume = _volume;
			_music.Play();
			if (_mute || _musicPaused)
				_music.Pause();
		}

		/// <summary>Stops the music, fading it out over fade seconds (FadeTime when null).</summary>
		public void StopMusic(float? fade = null)
		{
			float time = fade ?? FadeTime;
			if (time <= 0f || !_music.isPlaying) {
				_fadeLeft = 0f;
				_music.Stop();
				_music.volume = _volume;
				return;
			}
			_fadeTotal = time;
			_fadeLeft = time;
		}

		public void PauseMusic(bool pause)
		{
			_musicPaused = pause;
			if (pause)
				_music.Pause();
			else if (!_mute)
				_music.UnPause();
		}

		public void Mute()
		{
			_mute = true;
			foreach (AudioSource source in _sounds)
				source.Stop();
			_music.Pause();
			PlayerPrefs.SetInt(MUTE_KEY, 1);
			PlayerPrefs.Save();
		}

		public void Unmute()
		{
			_mute = false;
			if (!_musicPaused)
				_music.UnPause();
			PlayerPrefs.SetInt(MUTE_KEY, 0);
			PlayerPrefs.Save();
		}

		protected override void Update()
		{
			base.Update();
			if (_fadeLeft <= 0f)
				return;
			_fadeLeft -= P8Time.TimeServer.RealDeltaTime;
			if (_fadeLeft > 0f) {
				_music.volume = _volume * _fadeLeft / _fadeTotal;
				return;
			}
			_fadeLeft = 0f;
			_music.Stop();
			_music.volume = _volume;
		}
	}
}
