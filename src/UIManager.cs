using UnityEngine;

public class UIManager
{
	public static UIManager instance = new UIManager();

	/// <summary>
	/// 在parent下的position显示粒子 (null parent: at the root)
	/// </summary>
	public void ShowParticle3D(Transform parent, Vector3 position, string path)
	{
		GameObject particle = Object.Instantiate(Resources.Load<GameObject>(path));
		particle.transform.SetParent(parent);
		particle.transform.position = position;
	}
}
