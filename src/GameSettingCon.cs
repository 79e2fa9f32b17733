/*
 * Survives scene loads, is reachable through a static field set in Awake, and can show its child
 * page normal.
 */
using UnityEngine;

public class GameSettingCon : MonoBehaviour
{
	public static GameSettingCon instance;

	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void normalSetting()
	{
		transform.Find("normal").gameObject.SetActive(true);
	}
}
