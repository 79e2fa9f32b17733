/*
 * Sets only the z of a local position, keeping x and y.
 */
using UnityEngine;

public static class TransformExtension
{
	public static void SetLocalPosZ(this Transform transform, float z)
	{
		Vector3 pos = transform.localPosition;
		pos.z = z;
		transform.localPosition = pos;
	}
}
