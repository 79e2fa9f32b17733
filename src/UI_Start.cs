/*
 * Drives the home screen. On start it shows ads and plays the logo intro on the first game,
 * otherwise it shows the logo directly. It also starts the background music and lamp sequence,
 * applies the localized text and logo, and restores the scroll position that OnDestroy saves. Each
 * game button plays a click sound and loads its scene; most also show an interstitial ad and call
 * SetGameTime first. The parental-gate handlers detach from the gate before destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class UI_Start : MonoBehaviour
{
	private ParentalGate parentalgate;

	string TexPath = "Texture/Start/";
	private float timer = 4;

	// Use this for initialization
	void Start()
	{
		ADManager.instance.Showbanner();
        PluginManager.Instance.ShowNativeIconAd();
        if (GameData.instance.GetisFirstGame())
		{
			transform.Find("mask").gameObject.SetActive(true);
			// The intro scales to 0.9 over 1s and back over 1s (two yoyo loops). It then moves
			// onto the static logo's spot while shrinking to 0.35 over 2s; when the move ends, the
			// mask is hidden and the static logo shown.
			transform.Find("mask/sign").GetComponent<RectTransform>().DOScale(0.9f, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
			{
				transform.Find("mask/sign").DOMove(transform.Find("sign").position, 2f).OnComplete(() =>
				{
					transform.Find("mask").gameObject.SetActive(false);
					transform.Find("sign").gameObject.SetActive(true);
				});
				transform.Find("mask/sign").DOScale(0.35f, 2f);
			});
		}
		else
		{
			transform.Find("sign").gameObject.SetActive(true);
		}

		AudioPlayer.Instance.PlayBgMusic("bgm_ui");
		StartCoroutine(showDollMachineAnimation());
		ChangeSign();

		// 设置Content位置
		transform.Find("Rect/Content").GetComponent<RectTransform>().anchoredPosition = GameData.instance.GetContentPos();

		GameData.instance.isShowEvalute();
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// Sets the rate button's text and font and the logo for the current language. The logo path is
	/// TexPath plus "logo_" and the language name.
	/// </summary>
	public void ChangeSign()
	{
		transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().text = LanguageManager.instance.GetTargetStr("Rate Us");
		transform.Find("btn_evalute/txt_evalute").GetComponent<Text>().font = LanguageManager.instance.GetFont();
		transform.Find("sign").GetComponent<Image>().sprite = Resources.Load<Sprite>(TexPath + "logo_" + LanguageManager.instance.GetLanguageName());
		// The mask copy takes its sprite from the static logo, so the static one must be set
		// first; both are then resized to the sprite's native size.
		transform.Find("mask/sign").GetComponent<Image>().sprite = transform.Find("sign").GetComponent<Image>().sprite;
		transform.Find("mask/sign").GetComponent<Image>().SetNativeSize();
		transform.Find("sign").GetComponent<Image>().SetNativeSize();
	}


	public void BalloonGameClick(Button button)
	{
		ADManager.instance.ShowInterstitialVideoAd("homepage");
		AudioPlayer.Instance.PlayUIButtonSound();
		GameData.instance.SetGameTime();
		SceneManager.LoadScene("balloongame");

	}

	public void CompareGameClick(Button button)
	{
		ADManager.instance.ShowInterstitialVideoAd("homepage");
		AudioPlayer.Instance.PlayUIButtonSound();
		GameData.instance.SetGameTime();
		SceneManager.LoadScene("comparegame");

	}

	/// <summary>
	/// Unlike the other game buttons, this one shows no interstitial ad.
	/// </summary>
	public void DollMachineClick(Button button)
	{
		AudioPlayer.Instance.PlayUIButtonSound();
		GameData.instance.SetGameTime();
		SceneManager.LoadScene("Dollmachine");

	}

	public void CountGameClick(Button button)
	{
		ADManager.instance.ShowInterstitialVideoAd("homepage");
		AudioPlayer.Instance.PlayUIButtonSound();
		GameData.instance.SetGameTime();
		SceneManager.LoadScene("countgame");

	}

	public void FishGameClick(Button button)
	{
		ADManager.instance.ShowInterstitialVideoAd("homepage");
		AudioPlayer.Instance.PlayUIButtonSound();
		GameData.instance.SetGameTime();
		SceneManager.LoadScene("fishgame");

	}

	public void JuiceGameClick(Button button)
	{
		ADManager.instance.ShowInterstitialVideoAd("homepage");
		AudioPlayer.Instance.PlayUIButtonSound();
		GameData.instance.SetGameTime();
		SceneManager.LoadScene("juicegame");

	}

	/// <summary>
	/// This button loads its scene without calling GameData.SetGameTime.
	/// </summary>
	public void PatternGameClick(Button button)
	{
		ADManager.instance.ShowInterstitialVideoAd("homepage");
		AudioPlayer.Instance.PlayUIButtonSound();
		SceneManager.LoadScene("patterngame");

	}

	public void TimeGameClick(Button button)
	{
		ADManager.instance.ShowInterstitialVideoAd("homepage");
		AudioPlayer.Instance.PlayUIButtonSound();
		GameData.instance.SetGameTime();
		SceneManager.LoadScene("timegame");

	}

	public void WhiteboardGameClick(Button button)
	{
		ADManager.instance.ShowInterstitialVideoAd("homepage");
		AudioPlayer.Instance.PlayUIButtonSound();
		GameData.instance.SetGameTime();
		SceneManager.LoadScene("whiteboardgame");

	}

	public void ParentBtnClick(Button button)
	{
		AudioPlayer.Instance.PlayUIButtonSound();
		AudioPlayer.Instance.PlayUIButtonSound();

		// Moves the shared settings panel under the Canvas and resets its scale. Zero offsets put
		// its edges exactly on its anchors; normalSetting runs before the panel is shown.
		GameSettingCon.instance.gameObject.transform.SetParent(GameObject.Find("Canvas").transform);
		GameSettingCon.instance.gameObject.transform.localScale = Vector3.one;
		GameSettingCon.instance.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		GameSettingCon.instance.GetComponent<RectTransform>().offsetMin = Vector2.zero;
		GameSettingCon.instance.normalSetting();
		GameSettingCon.instance.gameObject.SetActive(true);
	}

	public void EvaluteBtnClick(Button button)
	{
		AudioPlayer.Instance.PlayUIButtonSound();
		AnalyAdapter.getInstance().rateus();
	}

	/// <summary>
	/// 展示娃娃机亮灯动画
	/// </summary>
	IEnumerator showDollMachineAnimation()
	{
		transform.Find("Rect/Content/bg2/dollmachine/Alllight/light4").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		transform.Find("Rect/Content/bg2/dollmachine/Alllight/light5").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		transform.Find("Rect/Content/bg2/dollmachine/Alllight/light6").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		transform.Find("Rect/Content/bg2/dollmachine/Alllight/light1").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		transform.Find("Rect/Content/bg2/dollmachine/Alllight/light2").gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		transform.Find("Rect/Content/bg2/dollmachine/Alllight/light3").gameObject.SetActive(true);
	}

	/// <summary>
	/// Opens the store rating page, then unsubscribes both handlers before destroying the gate.
	/// </summary>
	private void OnParentArgee()
	{
		OpenWebPage.instance.OpenEvaluationAppstore();

		parentalgate.onParentAgree -= OnParentArgee;
		parentalgate.onParentNotAgree -= OnParentNotArgee;
		Destroy(parentalgate.gameObject);
	}

	private void OnParentNotArgee()
	{
		parentalgate.onParentAgree -= OnParentArgee;
		parentalgate.onParentNotAgree -= OnParentNotArgee;
		Destroy(parentalgate.gameObject);
	}

	void OnDestroy()
	{
		// Saves only the x of the scroll content's position; Start restores it through
		// GetContentPos.
		GameData.instance.SetRectPos(transform.Find("Rect/Content").GetComponent<RectTransform>().anchoredPosition.x);
	}

}
