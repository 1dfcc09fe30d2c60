// Stand-in for the SmoothMoves bone-animation package: a clip plays in time and fires the user triggers
// that the scene gives it (clip, time, tag); bones are the object's children. Nothing is animated.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class UserTriggerEvent
	{
		public string tag;
	}

	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	public class BoneAnimation : MonoBehaviour
	{
		// For the host: the scene's user triggers, and the clip playing (null when stopped).
		public List<(string clip, float time, string tag)> triggers = new List<(string, float, string)>();
		public string playing;
		private float clipTime;
		private UserTriggerDelegate userTriggers;

		public void Play(string clip)
		{
			playing = clip;
			clipTime = 0;
		}

		public void Stop()
		{
			playing = null;
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate userTriggerDelegate)
		{
			userTriggers += userTriggerDelegate;
		}

		public Transform GetBoneTransform(string boneName)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).gameObject.name == boneName) return transform.GetChild(i);
			}
			return null;
		}

		private void Update()
		{
			if (playing == null) return;
			string clip = playing;
			float before = clipTime;
			clipTime += Time.deltaTime;
			foreach (var t in triggers.ToArray())
			{
				if (t.clip == clip && t.time > before && t.time <= clipTime && userTriggers != null)
				{
					userTriggers(new UserTriggerEvent { tag = t.tag });
				}
			}
		}
	}
}
