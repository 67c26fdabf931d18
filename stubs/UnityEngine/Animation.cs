// Stand-in for the engine's (UnityEngine) legacy Animation component with AnimationState and
// AnimationClip, and the Animator (not the real engine). No clip data exists, so nothing is
// sampled: the component holds its clips and states and advances the playing state's time each
// frame. Resources/clips.txt gives, per clip name, its length and its animation events (a method
// at a time); a playing clip sends each event's method, when its time is reached, to the object
// that plays it. A clip the file does not list lasts 1 s and has no events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		// The engine reads it from the clip asset; here from Resources/clips.txt, else 1 s.
		public float length { get; internal set; } = 1f;

		// Its events: a method name at a time, in time order.
		internal List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();

		static Dictionary<string, AnimationClip> listed;

		// A clip of that name, with the length and events clips.txt gives it. A line of the file
		// is "name length time=Method time=Method ..." ('#' starts a comment).
		internal static AnimationClip Named(string name)
		{
			if (listed == null)
			{
				listed = new Dictionary<string, AnimationClip>();
				string path = Path.Combine(Placeholders.ResourcesDir, "clips.txt");
				foreach (string raw in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
				{
					string[] words = raw.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					if (words.Length < 2) continue;
					var clip = new AnimationClip { name = words[0], length = float.Parse(words[1], CultureInfo.InvariantCulture) };
					foreach (string e in words.Skip(2))
						clip.events.Add(new KeyValuePair<float, string>(float.Parse(e.Substring(0, e.IndexOf('=')), CultureInfo.InvariantCulture), e.Substring(e.IndexOf('=') + 1)));
					clip.events.Sort((a, b) => a.Key.CompareTo(b.Key));
					listed[clip.name] = clip;
				}
			}
			var made = new AnimationClip { name = name };
			if (name != null && listed.TryGetValue(name, out AnimationClip known))
			{
				made.length = known.length;
				made.events = known.events;
			}
			return made;
		}
	}

	public class AnimationState
	{
		internal bool playing;

		internal AnimationState(AnimationClip clip) { this.clip = clip; }

		public AnimationClip clip { get; }
		public string name { get { return clip.name; } }
		public float length { get { return clip.length; } }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public WrapMode wrapMode { get; set; }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	// Play stops the other states (PlayMode.StopSameLayer) and does not rewind the state; Stop and a
	// natural end rewind it. CrossFade plays at once. A state whose name no clip has is made on
	// first use (this[name], Play, PlayQueued), with a 1 s clip.
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] AnimationClip defaultClip;
		[NonSerialized] List<AnimationState> states;
		[NonSerialized] List<string> queue;

		public WrapMode wrapMode { get; set; }
		public bool playAutomatically { get; set; } = true;

		// The default clip; a blank 1 s clip named "default" when nothing set one.
		public AnimationClip clip
		{
			get
			{
				if (defaultClip == null) defaultClip = Clip("default", true);
				return defaultClip;
			}
			set { defaultClip = value; }
		}

		public AnimationState this[string name] { get { return State(name); } }

		public bool isPlaying { get { return States.Exists(s => s.playing); } }

		public bool IsPlaying(string name)
		{
			AnimationState s = Find(name);
			return s != null && s.playing;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationClip c = Clip(newName, false);
			if (c == null)
			{
				c = AnimationClip.Named(newName);
				if (clip != null) c.length = clip.length;
				clips.Add(c);
			}
		}

		public AnimationClip GetClip(string name) { return Clip(name, false); }

		public int GetClipCount() { return clips.Count; }

		public bool Play() { return Play(clip.name); }

		public bool Play(string name)
		{
			AnimationState s = State(name);
			foreach (AnimationState other in States) if (other != s && other.playing) Rewind(other);
			s.playing = true;
			return true;
		}

		public void PlayQueued(string name)
		{
			if (!isPlaying) Play(name);
			else Queue.Add(name);
		}

		public void CrossFade(string name) { Play(name); }

		public void CrossFadeQueued(string name) { PlayQueued(name); }

		public void Stop()
		{
			foreach (AnimationState s in States) Rewind(s);
			Queue.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			foreach (AnimationClip c in clips) State(c.name);
			return States.ToArray().GetEnumerator();
		}

		void OnEnable()
		{
			if (playAutomatically && defaultClip != null && !isPlaying) Play(defaultClip.name);
		}

		void Update()
		{
			foreach (AnimationState s in States.ToArray())
			{
				if (!s.playing) continue;
				float before = s.time;
				s.time += Time.deltaTime * s.speed;
				SendEvents(s, before);
				if (!s.playing) continue;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong) continue;
				bool ended = s.speed >= 0f ? s.time >= s.length : s.time <= 0f;
				if (!ended) continue;
				if (mode == WrapMode.ClampForever) { s.time = s.speed >= 0f ? s.length : 0f; continue; }
				Rewind(s);
				if (Queue.Count > 0)
				{
					string next = queue[0];
					queue.RemoveAt(0);
					Play(next);
				}
			}
		}

		// Sends the events whose time the state passed this frame (from its start, one at time 0).
		void SendEvents(AnimationState s, float before)
		{
			foreach (var e in s.clip.events)
				if ((e.Key > before || before == 0f && e.Key == 0f) && e.Key <= s.time && s.playing)
					gameObject.SendMessage(e.Value, null, SendMessageOptions.DontRequireReceiver);
		}

		static void Rewind(AnimationState s)
		{
			s.playing = false;
			s.time = 0f;
		}

		List<AnimationState> States { get { return states ?? (states = new List<AnimationState>()); } }

		List<string> Queue { get { return queue ?? (queue = new List<string>()); } }

		AnimationClip Clip(string name, bool create)
		{
			AnimationClip c = clips.Find(x => x != null && x.name == name);
			if (c == null && create)
			{
				c = AnimationClip.Named(name);
				clips.Add(c);
			}
			return c;
		}

		AnimationState Find(string name) { return States.Find(s => s.name == name); }

		AnimationState State(string name)
		{
			AnimationState s = Find(name);
			if (s == null)
			{
				s = new AnimationState(Clip(name, true)) { wrapMode = wrapMode };
				States.Add(s);
			}
			return s;
		}
	}

	// Holds the parameters and the playback switch it is given; no state machine runs.
	public class Animator : Behaviour
	{
		internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		internal readonly HashSet<string> triggers = new HashSet<string>();
		internal bool playback;

		public void SetBool(string name, bool value) { bools[name] = value; }

		public void SetTrigger(string name) { triggers.Add(name); }

		public void StartPlayback() { playback = true; }

		public void StopPlayback() { playback = false; }
	}
}
