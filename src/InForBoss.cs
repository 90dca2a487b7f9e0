/*
 * Drives the boss-fish panel from server data. CreateBoss runs a per-second countdown, after which
 * the boss money is shown. UpdateInforBoss then animates later money changes, and BossStart and
 * BossEndMove hide the panel parts. BossEat fills the win popup with the eater's name, avatar,
 * boss sprite and money, picks an animation depending on whether the local user won, and ends the
 * boss display. ShareScreenEatBoss saves a screenshot and opens the Android share sheet with it.
 */
using DG.Tweening;
using Sfs2X.Entities.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class InForBoss : MonoBehaviour {
	public Text textInforBoss;
	public GameObject effectBoss;
	public Text textMoneyBoss;
	public GameObject inforBoss;
	int moneyBoss;
	string nameBoss;
	/// <summary>
	/// Set in Awake, so the most recently awoken instance is the one other code reaches.
	/// </summary>
	public static InForBoss instance;
	bool isCreate;
	/// <summary>
	/// Holds the running money animation so a new ShowMoney can stop it before starting another.
	/// </summary>
	Coroutine corEffectMoney;
	[Header("EatFish")]
	public Text textMoneyEat;
	public Image imgAvatar;
	public Image imgBoss;
	public Text textNameUser;
	private void Awake()
	{
		instance = this; 
	}
	public void CreateBoss(SFSObject data) {
		StartCoroutine(IECreateBoss(data));
		// Set as soon as the countdown starts, not when it ends.
		isCreate = true;
	}
	IEnumerator IECreateBoss(SFSObject data) {
		inforBoss.SetActive(true);
		textInforBoss.gameObject.SetActive(true);
		effectBoss.SetActive(true);
		nameBoss = data.GetUtfString("NameBoss");
        int time = data.GetInt("Time");
		moneyBoss = data.GetInt("MoneyBoss");
		textMoneyBoss.text = nameBoss + "\n" + Utility.ConvertMoneyFormat(moneyBoss);
		// With Time = 3 the label shows 3, 2 and 1, each for one second. A Time of zero or less
		// skips straight to the money display.
		for (int i = time; i > 0; i--) {
			textInforBoss.text = nameBoss + " xuất hiện trong " + i + "s";
			yield return new WaitForSeconds(1f);
		}
		// Start and target are the same here, so the value simply settles on the boss money.
		ShowMoney(moneyBoss);
	}

	public void ShowMoney( int money) {
		if (corEffectMoney!= null) {
			StopCoroutine(corEffectMoney);
		}
		corEffectMoney = StartCoroutine(EffectMoneyBoss(money));
	}

	/// <summary>
	/// Steps from the moneyBoss field toward money in tenths at 0.1 s intervals, then shows the
	/// exact value. For example, going from 100 to 200 shows 100, 110 … 190 and then 200, with
	/// integer division truncating each step.
	/// </summary>
	IEnumerator EffectMoneyBoss(int money) {
		int moneyTemp = moneyBoss;
		for (int i = 0; i < 10; i++)
		{
			textMoneyBoss.text = nameBoss +"\n"+  Utility.ConvertMoneyFormat(moneyTemp + (money - moneyTemp) * i / 10);
			yield return new WaitForSeconds(0.1f);
		}
		textMoneyBoss.text = nameBoss + "\n"+  Utility.ConvertMoneyFormat(money);
	}
	public void UpdateInforBoss(SFSObject data)
	{
		ShowMoney(data.GetInt("MoneyBoss"));
        moneyBoss = data.GetInt("MoneyBoss");
	}
	/// <summary>
	/// Only the countdown label is hidden; the data is not read.
	/// </summary>
	public void BossStart(SFSObject data) {
		textInforBoss.gameObject.SetActive(false);
	}
	public void BossEndMove() {
		textInforBoss.gameObject.SetActive(false);
		effectBoss.SetActive(false);
		inforBoss.SetActive(false);
	}
	public void BossEat(SFSObject data) {
		ISFSObject objPlayer = data.GetSFSObject("InfoPlayer");
		ISFSObject objBoss = data.GetSFSObject("BossFish");

		int typeBoss = objBoss.GetInt("TypeBoss");
		// The int from the server is widened to long.
		long moneyBoss = objBoss.GetInt("MoneyBoss");
		textMoneyEat.text = Utility.ConvertMoneyFormat(moneyBoss);

		textNameUser.text = objPlayer.GetUtfString("NameUser");
		// The avatar loads asynchronously. If it fails, the previous sprite stays and a log line
		// is written.
		StartCoroutine(Utility.IELoadSprite(objPlayer.GetUtfString("UrlAvatarUser"), (Sprite result) => {
			if (result != null)
			{

				imgAvatar.sprite = result;
			}
			else
			{
				Debug.Log("don't get image  : " + objPlayer.GetUtfString("UrlAvatarUser"));
			}
		}));

		imgBoss.sprite = GlobalGame.instance.GetFish(typeBoss).spriteFish.sprite;

		// Only the local user's own win gets the "ShowMyEatBoss" trigger, which
		// OnClickCloseShowEatBoss later closes. Other players' wins play "ShowEatFish".
		if (objPlayer.GetInt("IdUser") == Global.userLogin.IdUser)
		{
			gameObject.GetComponent<Animator>().SetTrigger("ShowMyEatBoss");
		}
		else
		{
			gameObject.GetComponent<Animator>().SetTrigger("ShowEatFish");
		}

		// A boss being eaten also hides the countdown, effect and money panel.
		BossEndMove();
	}


	public void OnClickCloseShowEatBoss()
	{
		gameObject.GetComponent<Animator>().SetTrigger("CloseMyEatBoss");
	}

	public void OnClickShare() {
		StartCoroutine(ShareScreenEatBoss());
	}

	public IEnumerator ShareScreenEatBoss()
	{
		// The display can only be read once the frame is drawn.
		yield return new WaitForEndOfFrame();
		// Create a Texture2D and read the display into it
		var tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();

		var bytes = tex.EncodeToPNG();
		Destroy(tex);
		// Tick-based names keep each screenshot file distinct. Nothing here deletes them.
		var file = Application.persistentDataPath + "/eatboss" + System.DateTime.Now.Ticks + ".png";
		System.IO.File.WriteAllBytes(file, bytes);
		// Create Intent object
		var intentClass = new AndroidJavaClass("android.content.Intent");
		var intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

		// Create Uri object to path where the screenshot is saved
		var uriClass = new AndroidJavaClass("android.net.Uri");

		// In this method we need to call parse static method on Uri class with "file://" + file in parameter
		var uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + file);

		// Call putExtra method on Intent object with parameters EXTRA_STREAM and uriObject
		// EXTRA_STREAM tells the intent that we want send a file
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Color Shoot");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Diệt boss");
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
		// Call startActivity method on UnityActivity object with intent created above in parameter
		unityActivity.Call("startActivity", intentObject);
	}

}
