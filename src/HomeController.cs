using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class HomeController : MonoBehaviour
{
    // Use this for initialization
    //Menu controller

    public Text textNameUser;
    public Text textMoneyUser;
    public Text textIDUser;
    public Text textMailUnread;
    public Image imageAvatar;
    public GameObject buttonGetCardCard;

    string urlFanPage = "https://www.facebook.com/ExampleFanPage";
    public static HomeController instance;
    public Image imgButtonAds;
    

    [Header("Raiting app")]
    private const string AndroidRatingURI = "http://play.google.com/store/apps/details?id={0}";
    private const string iOSRatingURI = "itms://itunes.apple.com/us/app/apple-store/{0}?mt=8";
    [Tooltip("iOS App ID (number), example: 1122334455")]
    public string iOSAppID = string.Empty;

    [Header("Event game")]
    public GameObject panelEvent;
    public InputField inputGame;

    public GameObject panelInviteUser;
    public InputField inputUserInvite;

    //ads
    int maxMoneyAds = 10000;
    int numAdsMax = 5;

    private void Awake()
    {
        instance = this;
        if (SmartFoxConnection.Connection != null)
        {
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
            SmartFoxConnection.Connection.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
        }
        else
        {
            Scenes.LoadSceneLogin();
        }
        CheckShowADS();
    }
    private void OnExtensionResponse(BaseEvent evt)
    {
        //retreive command
        string cmd = evt.Params["cmd"] as string;
        Debug.Log("cmd = " + cmd);
        //retreive paramerers obj
        SFSObject dataObj = evt.Params["params"] as SFSObject;
        switch (cmd)
        {
            case "PlayerJoinRoom":
                SmartFoxConnection.PersistentData = dataObj;
                Scenes.LoadSceneGamePlay();
                break;
            case "RequestDB":
                {
                    string type = dataObj.GetUtfString("TypeRequest");
                    switch (type)
                    {
                        case "RankingMoney":
                            {
                                Ranking.instance.ShowRankUser(dataObj);
                            }
                            break;
                    }
                }
                break;
            //cap nhat event
            case "GetAllEvent":
                EventManager.instance.ShowAllEvent(dataObj);
                break;
            //user gui code cong phat
            case "UserPutCode":
                long moneyStart = dataObj.GetLong("money_user");
                int moneyAdd = dataObj.GetInt("MoneyAdd");
                AlertDialog.Instance.ShowAlerDialog("Phần thưởng bạn nhận được : " + moneyAdd);
                StartCoroutine(IEEffectAddMoney(moneyStart- moneyAdd, moneyAdd));
                break;
            //ADS
            case "WatchADS":
                Advertisement.Show(CheckADS);
                break;
            default:
                return;
        }
        LoadingController.Instance.IsLoading = false;
    }
    
    public void CheckADS()
    {
        Debug.Log("Watch ads complet");
        Debug.Log("Send add money to user");
        SFSObject obj = new SFSObject();
        obj.PutInt("IdUser", Global.userLogin.IdUser);
        SmartFoxConnection.SendReadyMsg("WatchADSComple", obj);
    }
    public void OnClickWatchADs()
    {
        if(Global.userLogin.Money > maxMoneyAds)
        {
            AlertDialog.Instance.ShowAlerDialog("Số tiền bạn phải nhỏ hơn " + maxMoneyAds);
            return;
        }
        if (Global.userLogin.NumAds >= numAdsMax)
        {
            AlertDialog.Instance.ShowAlerDialog("Bạn đã xem quá " + numAdsMax + " lần trong ngày");
            return;
        }
        SFSObject obj = new SFSObject();
        obj.PutInt("IdUser", Global.userLogin.IdUser);
        SmartFoxConnection.SendReadyMsg("CheckAds", obj);
    }
    public void CheckShowADS()
    {
        if(Global.userLogin.Money < maxMoneyAds && Global.userLogin.NumAds < numAdsMax)
        {
            imgButtonAds.color = Color.white;
        }
        else
        {
            imgButtonAds.color = Color.gray;
        }
    }

    private void OnConnectionLost(BaseEvent evt)
    {
        Debug.Log("Connection was lost, Reason: " + evt.Params["reason"]);
        Debug.Log("RemoveAllEventListeners");
        //Remove SFS2X listeners and force disconnection
        SmartFoxConnection.Connection.RemoveAllEventListeners();
        SmartFoxConnection.Connection = null;
        AlertDialog.Instance.ShowDisconect("Mất kết nối", "Bạn bị mất kết nối", ()=>{
            Scenes.LoadSceneLogin();
        });
    }
    string RandomString(int Size)
    {
        System.Random random = new System.Random((int)DateTime.Now.Ticks);
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int i = 0; i < Size; i++)
        {
            builder.Append(Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65))));
        }
        return builder.ToString();
    }
    // Use this for initialization
    void Start()
    {
        textNameUser.text = Global.userLogin.UserName;
        textMoneyUser.text = Utility.ConvertMoneyFormat(Global.userLogin.Money);
        textIDUser.text = "ID: " + Global.userLogin.IdUser;
        StartCoroutine(Utility.IELoadSprite(Global.userLogin.UrlAvatar, result =>
        {
            if (result != null)
            {
                imageAvatar.sprite = result;
            }
            else
            {
                Debug.Log("don't get image  : " + Global.userLogin.UrlAvatar);
            }
        }));
        if (Global.moneyDailyBonus > 0)
        {
            DalyBonus();
        }
        BoxMailController.instance.GetMail();
        BoxMailController.instance.eventNumMailUnread.AddListener(()=> 
        { 
        if(BoxMailController.instance.NumMailUnread == 0)
            {
                textMailUnread.text = string.Empty;
            }
            else
            {
                textMailUnread.text = BoxMailController.instance.NumMailUnread.ToString();
            }
        });
        //hien thi button nhan the cao
        buttonGetCardCard.SetActive(Global.isActiveGetCard);

    }
   
    public void DalyBonus()
    {
        AlertDialog.Instance.DalyBonus("Bạn đăng nhập " + Global.loginCountConsecutive +
          " ngày. Phần thưởng bạn nhận được " + Global.moneyDailyBonus + "  ", () =>
           {
               StartCoroutine(IEEffectAddMoney(Global.userLogin.Money, Global.moneyDailyBonus));
               Global.moneyDailyBonus = 0;
           });
    }
    public void OpenMail()
    {
        BoxMailController.instance.OpenPanelMail();
    }
    //add money
    public void EffectAddMoney(long moneyAdd)
    {
        StartCoroutine(IEEffectAddMoney(Global.userLogin.Money,moneyAdd- Global.userLogin.Money));
    }
    IEnumerator IEEffectAddMoney(long moneyStart,long moneyAdd)
    {
        for (int i = 0; i < 100; i++)
        {
            yield return new WaitForSeconds(0.01f);
            textMoneyUser.text = Utility.ConvertMoneyFormat(moneyStart + moneyAdd*i/100);
        }
        textMoneyUser.text = Utility.ConvertMoneyFormat(moneyStart + moneyAdd);
        Global.moneyDailyBonus = 0;
        Global.userLogin.Money = moneyStart + moneyAdd;

    }
    public void EffectHome()
    {
    }
    //player join room
    public void PlayerJoinRoom(int typeRoom)
    {
        SFSObject obj = new SFSObject();
        obj.PutInt("IdUser", Global.userLogin.IdUser);
        SmartFoxConnection.SendReadyMsg("AutoJoinRoom", obj);
        //hien thi loadings
        LoadingController.Instance.IsLoading = true;
    }
    public void ShowPuchase()
    {
        Purchase.Instance.Open();
    }
    public void ShowReward()
    {
        RewardController.Instance.OpenReward();
    }

    //raiting
    public void OnRatingApp()
    {
        string url = string.Empty;
#if UNITY_IOS
        url = iOSRatingURI.Replace("{0}", iOSAppID);
#else
        url = AndroidRatingURI.Replace("{0}", Application.identifier);
#endif
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
        else
        {
            Debug.LogWarning("Unable to open URL, invalid OS");
        }
    }
    public void ShareFacebook()
    {
    }
    //event game
    public void OnClickFanpage()
    {
        Application.OpenURL(urlFanPage);
    }
    public void ShowEvent()
    {


    }

    public void SendGirlCode()
    {


    }
    //invite friend
    public void OnClickInviteUser()
    {
        int id = Int32.Parse(inputUserInvite.text);
    }
}
