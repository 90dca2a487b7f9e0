/*
 * Each time the object is enabled, drains its Image's fill from full to empty: 0.0025 every 0.025
 * seconds, so 400 ticks or about 10 seconds, after which the repeat is cancelled.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectTimeDown : MonoBehaviour
{

    Image img;

    void Awake()
    {
        img = this.gameObject.GetComponent<Image>();
    }

    void OnEnable()
    {
        img.fillAmount = 1;
        CancelInvoke("TimeDownInvoke");
        InvokeRepeating("TimeDownInvoke", 0.025f, 0.025f);
    }

    public void TimeDownInvoke()
    {
        img.fillAmount -= 0.0025f;
        if (img.fillAmount <= 0)
            CancelInvoke("TimeDownInvoke");
    }
}
