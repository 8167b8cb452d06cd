/*
 * Plays one-shot clips, each loaded from Resources by its tone's name, through a single
 * AudioSource made on a new GameObject when the first tone plays; ToneType.None plays nothing.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Plays sound effects; the clip of each ToneType is Audio/&lt;tone&gt;.
	/// </summary>
	public class AudioManager
	{
		private const string AUDIO_PATH = "Audio/";

		private AudioSource audioSource;

		public static AudioManager Instance
		{
			get { return Singleton<AudioManager>.Instance; }
		}

		private AudioSource AudioSource
		{
			get
			{
				// A destroyed source compares equal to null, so a new one is made.
				if (audioSource == null)
				{
					audioSource = new GameObject("AudioManager").AddComponent<AudioSource>();
				}
				return audioSource;
			}
		}

		public void PlayTone(ToneType tone)
		{
			if (tone == ToneType.None)
			{
				return;
			}
			AudioSource.PlayOneShot(Resources.Load<AudioClip>(AUDIO_PATH + tone));
		}
	}
}
