// Stand-in for the Spine runtime (spine-unity 2.x): SkeletonAnimation, SkeletonRenderer,
// SkeletonDataAsset and the Spine.AnimationStateData / SkeletonData / Animation data chain
// (not the real runtime). No skeleton data exists here: an asset holds a list of animations
// that fills on demand, and an animation nothing gives a length for lasts 1 s.
using System.Collections.Generic;
using UnityEngine;

// Base of SkeletonAnimation: holds the skeleton asset. It defaults to a blank asset so that
// `x.skeletonDataAsset.GetAnimationStateData().SkeletonData...` works on placeholder objects.
public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
}

// Plays one animation by name on track 0: setting AnimationName starts it (setting the name
// already playing does nothing, as in spine-unity), Update() advances its time.
public class SkeletonAnimation : SkeletonRenderer
{
	public bool loop;
	string animationName;
	internal float time;

	public string AnimationName
	{
		get { return animationName; }
		set
		{
			if (animationName == value) return;
			animationName = value;
			time = 0f;
		}
	}

	// Length of the current animation as the asset gives it (0 when none is set).
	internal float Duration
	{
		get
		{
			if (string.IsNullOrEmpty(animationName) || skeletonDataAsset == null) return 0f;
			return skeletonDataAsset.GetAnimationStateData().SkeletonData.FindAnimation(animationName).Duration;
		}
	}

	// A non-looping animation that has reached its end (it holds its last pose).
	internal bool IsComplete => !string.IsNullOrEmpty(animationName) && !loop && time >= Duration;

	// Reinitialises the state: the current animation starts again from its beginning.
	public void Reset()
	{
		time = 0f;
	}

	// Called by the player loop each frame and by the project's code directly.
	public void Update()
	{
		if (string.IsNullOrEmpty(animationName)) return;
		time += Time.deltaTime;
		float duration = Duration;
		if (loop && duration > 0f)
			time %= duration;
		else if (time > duration)
			time = duration;
	}
}

// The asset of a skeleton: one animation state data per asset.
public class SkeletonDataAsset
{
	readonly Spine.AnimationStateData stateData = new Spine.AnimationStateData();

	public Spine.AnimationStateData GetAnimationStateData()
	{
		return stateData;
	}
}

namespace Spine
{
	public class AnimationStateData
	{
		public SkeletonData SkeletonData { get; } = new SkeletonData();
	}

	public class SkeletonData
	{
		public AnimationList Animations { get; } = new AnimationList();

		// An unknown name answers a new animation of 1 s, kept in the list.
		public Animation FindAnimation(string animationName)
		{
			for (int i = 0; i < Animations.Count; i++)
				if (Animations[i].Name == animationName) return Animations[i];
			Animation animation = new Animation(animationName, 1f);
			Animations.Add(animation);
			return animation;
		}
	}

	// The list of a skeleton's animations (ExposedList<Animation> in the runtime). Asking for an
	// index past the end fills the list up to it with unnamed animations of 1 s.
	public class AnimationList : IEnumerable<Animation>
	{
		readonly List<Animation> items = new List<Animation>();

		public int Count => items.Count;

		public Animation this[int index]
		{
			get
			{
				while (items.Count <= index) items.Add(new Animation("", 1f));
				return items[index];
			}
		}

		public void Add(Animation animation)
		{
			items.Add(animation);
		}

		public IEnumerator<Animation> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	public class Animation
	{
		public string Name { get; }
		public float Duration { get; set; }

		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}
	}
}

// Namespaces the project only imports (`using Spine.Unity;`, `using spineAnim;`): a namespace
// exists only when it holds a type, so each holds an internal anchor type.
namespace Spine.Unity
{
	internal static class NamespaceAnchor { }
}

namespace spineAnim
{
	internal static class NamespaceAnchor { }
}
