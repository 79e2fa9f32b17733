using UnityEngine;

public class GameData
{
	public static GameData instance = new GameData();

	private float rectPosX;

	/// <summary>
	/// True on the first call on this device, false after.
	/// </summary>
	public bool GetisFirstGame()
	{
		bool first = PlayerPrefs.GetInt("isFirstGame", 1) == 1;
		PlayerPrefs.SetInt("isFirstGame", 0);
		return first;
	}

	/// <summary>
	/// 记录打开游戏的次数
	/// </summary>
	public void SetGameTime()
	{
		PlayerPrefs.SetInt("GameTime", PlayerPrefs.GetInt("GameTime", 0) + 1);
	}

	/// <summary>
	/// Asks once for a rating when three games are counted; returns whether it asked now.
	/// </summary>
	public bool isShowEvalute()
	{
		if (PlayerPrefs.GetInt("GameTime", 0) < 3 || PlayerPrefs.GetInt("isShowEvalute", 0) == 1)
		{
			return false;
		}
		PlayerPrefs.SetInt("isShowEvalute", 1);
		AnalyAdapter.getInstance().rateus();
		return true;
	}

	public void SetRectPos(float x)
	{
		rectPosX = x;
	}

	public Vector2 GetContentPos()
	{
		return new Vector2(rectPosX, 0);
	}
}
