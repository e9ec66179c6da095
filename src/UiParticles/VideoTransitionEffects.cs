/*
 * Declares a particle render-mode enumeration and a struct grouping a transition's progress value,
 * render textures, target display and running flag.
 */
using UnityEngine;

namespace UiParticles
{
	public enum UiParticleRenderMode
	{
		Billboard,
		StreachedBillboard
	}
}
namespace rennomex.VideoTransitionEffects
{
	internal struct TransitionData
	{
		public float progress;

		public RenderTexture tempRenderTexture;

		public RenderTexture cameraBuffer1;

		public RenderTexture cameraBuffer2;

		public Display display;

		public bool running;
	}
}
