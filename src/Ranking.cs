/*
 * The money ranking panel: OnClickRanking asks the server for the top ten players, and
 * ShowRankUser (called by HomeController on the reply) fills one row per player, cloned from an
 * inactive row template whose children TextName and TextMoney take the name and money.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class Ranking : MonoBehaviour
{
    public static Ranking instance;
    public GameObject panelRanking;
    public GameObject prefabItemRank;
    public Transform parentRank;

    const string sqlRankingMoney = "SELECT id_user, name_user, money_user FROM `user` ORDER BY money_user DESC LIMIT 10";

    void Awake()
    {
        instance = this;
    }

    public void OnClickRanking()
    {
        panelRanking.SetActive(true);
        LoadingController.Instance.IsLoading = true;
        SFSObject obj = new SFSObject();
        obj.PutUtfString("sql", sqlRankingMoney);
        obj.PutUtfString("TypeRequest", "RankingMoney");
        SmartFoxConnection.SendReadyMsg("RequestDB", obj);
    }

    public void OnClickClose()
    {
        panelRanking.SetActive(false);
    }

    public void ShowRankUser(SFSObject data)
    {
        foreach (Transform tf in parentRank)
        {
            if (tf.gameObject != prefabItemRank)
                Destroy(tf.gameObject);
        }
        foreach (SFSObject item in data.GetSFSArray("data"))
        {
            GameObject row = Instantiate(prefabItemRank);
            row.transform.SetParent(parentRank);
            row.transform.localScale = new Vector3(1, 1, 1);
            row.transform.Find("TextName").GetComponent<Text>().text = item.GetUtfString("name_user");
            row.transform.Find("TextMoney").GetComponent<Text>().text = Utility.ConvertMoneyFormat(item.GetLong("money_user"));
            row.SetActive(true);
        }
    }
}
