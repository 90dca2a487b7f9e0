/*
 * One row of the admin's reward-request list, filled from a GetListRequestReward row.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class ItemReward : MonoBehaviour
{
    public Text textNameUser, textNameCard;
    public long money_change;
    public int IdReward;

    public void SetInfor(SFSObject data)
    {
        IdReward = data.GetInt("id_reward");
        money_change = data.GetLong("money_change");
        textNameUser.text = data.GetUtfString("name_user");
        textNameCard.text = data.GetUtfString("name_card");
    }
}
