// Stand-in for Unity's audio: AudioSource, AudioClip, AudioListener and UnityEngine.Audio.AudioMixerGroup.
// Nothing is heard: a source only keeps its clip, its play state and a play position that advances with Time.deltaTime.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float _length;

		public AudioClip() { }

		// Seconds; a placeholder clip (e.g. from Resources) is 0 long unless made with Create.
		public float length { get { return _length; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip._length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		float _time;
		bool _playing;

		public AudioSource() { }

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return _playing; } }

		// Play position in seconds, kept within the clip.
		public float time
		{
			get { return _time; }
			set
			{
				_time = Math.Max(0f, value);
				if (clip != null) _time = Math.Min(_time, clip.length);
			}
		}

		// Restarts when already playing; otherwise plays on from the current position (after Pause or a set time).
		public void Play()
		{
			if (_playing) _time = 0f;
			_playing = clip != null;
		}

		public void Stop()
		{
			_playing = false;
			_time = 0f;
		}

		public void Pause() { _playing = false; }

		public void UnPause() { if (clip != null) _playing = true; }

		// No sound is made, so the output is silence.
		public void GetOutputData(float[] samples, int channel)
		{
			if (samples != null) Array.Clear(samples, 0, samples.Length);
		}

		void OnEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		void OnDisable()
		{
			Stop();
		}

		void Update()
		{
			if (!_playing) return;
			if (clip == null) { Stop(); return; }
			_time += Time.deltaTime * pitch;
			if (_time < 0f) _time = 0f;
			float len = clip.length;
			if (_time >= len)
			{
				if (!loop) Stop();
				else _time = len > 0f ? _time % len : 0f;
			}
		}
	}

	public class AudioListener : Behaviour
	{
		public AudioListener() { }

		public static float volume { get; set; } = 1f;

		internal static void ResetState()
		{
			volume = 1f;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		public AudioMixerGroup() { }
	}
}
