using UnityEngine;

namespace App
{
	internal static class GeometryHelper
	{
		internal static Vector2 CenterAnchor
		{
			get
			{
				return new Vector2(0.5f, 0.5f);
			}
		}
	}
}
