/*
 * Cycles a Projector's material texture through frames at fps per second, showing the first frame
 * at once and wrapping after the last.
 */
using UnityEngine;

public class AnimatedProjector : MonoBehaviour
{
		public Texture2D[] frames;
		public float fps = 30f;
		
		private int frameIndex;

		private Projector projector;
		
		void Start()
		{
				projector = GetComponent<Projector>();

				NextFrame();
				InvokeRepeating("NextFrame", 1f / fps, 1f / fps);
		}
		
		void NextFrame()
		{
				if (projector != null)
				{
						projector.material.SetTexture("_MainTex", frames[frameIndex]);
						frameIndex = (frameIndex + 1) % frames.Length;
				}
		}
}
