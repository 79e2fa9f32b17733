using UnityEngine;

public class GameData
{
	public static GameData instance = new GameData();

	private float rectPosX;

	public bool GetisFirstGame()
	{
		bool first = PlayerPrefs.GetInt("isFirstGame", 1) == 1;
		PlayerPrefs.SetInt("isFirstGame", 0);
		return first;
	}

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
