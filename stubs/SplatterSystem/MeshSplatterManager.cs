// Stand-in for the Splatter System asset (namespace SplatterSystem): a MeshSplatterManager keeps the
// splats it is asked to spawn (position and colour), the newest MaxSplats of them; there is no mesh
// to draw them on.
using System.Collections.Generic;
using UnityEngine;

namespace SplatterSystem
{
	// A splat preset (an asset in the original); nothing of it is read here.
	public class SplatterSettings : ScriptableObject { }

	public class MeshSplatterManager : MonoBehaviour
	{
		const int MaxSplats = 100;

		internal readonly List<(Vector3 position, Color color)> m_Splats = new List<(Vector3, Color)>();

		public void Spawn(Vector3 position) => Spawn(null, position, null, Color.white);

		public void Spawn(SplatterSettings settings, Vector3 position, Vector3? direction, Color color)
		{
			m_Splats.Add((position, color));
			if (m_Splats.Count > MaxSplats) m_Splats.RemoveAt(0);
		}
	}
}
