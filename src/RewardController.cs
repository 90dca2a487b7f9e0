/*
 * The reward screen: OpenReward shows its panel.
 */
using UnityEngine;

public class RewardController : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so it refers to the most recently awakened instance and stays
    /// null until one wakes.
    /// </summary>
    public static RewardController Instance;
    public GameObject panelReward;

    void Awake()
    {
        Instance = this;
    }

    public void OpenReward()
    {
        panelReward.SetActive(true);
    }

    public void OnClickClose()
    {
        panelReward.SetActive(false);
    }
}
