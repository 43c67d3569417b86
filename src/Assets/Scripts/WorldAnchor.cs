/*
 * Pairs a fault type with a world position, both set by the constructor.
 */
using UnityEngine;

namespace App
{
	internal class WorldAnchor : UnityEngine.Object
	{
		internal FaultType source;
		internal Vector3 position;

		internal WorldAnchor(FaultType a_source, Vector3 a_position)
		{
			source = a_source;
			position = a_position;
		}
	}
}
