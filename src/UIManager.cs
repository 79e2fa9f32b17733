/*
 * Copies a prefab loaded from Resources by path, hangs it under the given parent and then places
 * it at a world position.
 */
using UnityEngine;

public class UIManager
{
	public static UIManager instance = new UIManager();

	public void ShowParticle3D(Transform parent, Vector3 position, string path)
	{
		GameObject particle = Object.Instantiate(Resources.Load<GameObject>(path));
		particle.transform.SetParent(parent);
		particle.transform.position = position;
	}
}
