/*
 * Each time the object is enabled, its direct children shrink to zero and then pop back to full
 * size one after another with iTween easeOutBack tweens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectScale : MonoBehaviour
{
    public float speedScale = 0.5f, timeDelayBoforeStart = 1, speedDelayEveryItem = 0.05f;
    void OnEnable()
    {
        SetScaleZero();
        StartCoroutine(ScaleItem());
    }

    /// <summary>
    /// Every child must have a RectTransform; otherwise GetComponent returns null and setting the
    /// scale throws.
    /// </summary>
    void SetScaleZero()
    {
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject obj = this.gameObject.transform.GetChild(i).gameObject;
            obj.GetComponent<RectTransform>().localScale = Vector3.zero;
        }
    }

    IEnumerator ScaleItem()
    {
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject obj = this.gameObject.transform.GetChild(i).gameObject;
            // Each tween waits timeDelayBoforeStart, and the loop staggers the starts. With the
            // defaults and three children, they begin at about 1.0, 1.05 and 1.10 seconds, and
            // each takes 0.5 seconds.
            iTween.ScaleTo(obj, iTween.Hash(
                "delay", timeDelayBoforeStart,
                "scale", new Vector3(1, 1, 1),
                "time", speedScale,
                "easetype", iTween.EaseType.easeOutBack));
            yield return new WaitForSeconds(speedDelayEveryItem);
        }
    }

    public static void ZoomInOut(GameObject obj)
    {
        iTween.ScaleFrom(obj, iTween.Hash("time", 1, "easetype", iTween.EaseType.easeOutBack));
    }
}
