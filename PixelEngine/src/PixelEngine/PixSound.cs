using UnityEngine;

namespace PixelEngine
{
	public class SoundEffect
	{
		public AudioClip Clip { get; private set; }

		public SoundEffect(AudioClip clip)
		{
			Clip = clip;
		}
	}

	public class PixSound
	{
		public string Name { get; private set; }
		public SoundEffect SoundEffect { get; private set; }

		public PixSound(string name, SoundEffect soundEffect)
		{
			Name = name;
			SoundEffect = soundEffect;
		}
	}
}
