/*
 * Reusable iTween moves and coroutine effects that callers run on their own MonoBehaviour: a money
 * counter that ticks toward a new value, alpha fades for an Image, and timed show-and-hide of an
 * object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EffectSimple {
    
    const float timeDelayBeforeChangeAlpha = 0.5f;
    const float speedDelayWhenChangingAlpha = 0.02f;
    const float speedChangeAlpha = 0.1f;

    //di chuyển ob lên trên
    public void MoveUp(GameObject obj)
    {
        iTween.MoveBy(obj, iTween.Hash("y", 50, "time", 2, "easetype", "linear"));
    }

    //di chuyển ob tới toa độ
    public void MoveToLinear(GameObject obj, Vector3 positionEnd)
    {
        iTween.MoveTo(obj, iTween.Hash("position", positionEnd, "time", 2, "easetype", "linear"));
    }

    public void MoveToOldPosition(GameObject obj, Vector3 oldPostion)
    {
        iTween.MoveTo(obj, iTween.Hash("position", oldPostion, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// The text must be digits grouped with "." separators, such as "1.250.000", which parses to
    /// 1250000; anything else makes long.Parse throw. The coroutine runs on mono and stops with it.
    /// </summary>
    public void EffectChangeValueMoney(bool increase, Text txt, long valueAdd, MonoBehaviour mono)
    {
        mono.StartCoroutine(EffectChangeMoney(increase, txt, long.Parse(txt.text.Replace(".", string.Empty)), valueAdd));
    }

    public IEnumerator EffectChangeMoney(bool increase, Text txt, long valueBegin, long valueAdd)
    {
        long valueText = valueBegin;
        // For example, with valueAdd 3000 each step is 10, and step i adds 10·i, so the display
        // climbs by 1900 over 19 frames. An amount under 300 gives steps of 0, so the display
        // holds still until the final line.
        long valueEveryTime = valueAdd / 300;
        for (int i = 1; i < 20; i++)
        {
            if(increase)
                valueText += valueEveryTime * i;
            else
                valueText -= valueEveryTime * i;
            txt.text = Utility.ConvertMoneyFormat(valueText);
            yield return new WaitForSeconds(0.04f);
        }
        // The final value comes from valueBegin and valueAdd, not from the ticking total, so the
        // display always ends exactly at begin ± add.
        if (increase)
            valueBegin += valueAdd;
        else
            valueBegin -= valueAdd;
        txt.text = Utility.ConvertMoneyFormat(valueBegin);
    }

    //tăng hiệu ứng alpha của một imgae
    public IEnumerator EffectIncreaseAlpha(Image img)
    {
        yield return new WaitForSeconds(timeDelayBeforeChangeAlpha);
        Color color = img.color;
        float alpha = 0;

        color.a = alpha;
        img.color = color;

        while (img.color.a < 1.0f)
        {
            alpha += speedChangeAlpha;
            color.a = alpha;
            img.color = color;
            yield return new WaitForSeconds(speedDelayWhenChangingAlpha);
        }
        // Ends opaque white whatever the image's original tint; the fade itself takes about ten
        // steps of 0.1, 0.02 seconds apart, after a 0.5-second wait.
        img.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    //giảm hiệu ứng alpha of image
    public IEnumerator EffectReduceAlpha(Image img)
    {
        yield return new WaitForSeconds(timeDelayBeforeChangeAlpha);
        Color color = img.color;
        float alpha = 1;
        color.a = alpha;
        img.color = color;

        while (img.color.a > 0)
        {
            alpha -= speedChangeAlpha;
            color.a = alpha;
            img.color = color;
            yield return new WaitForSeconds(speedDelayWhenChangingAlpha);
        }
        img.color = new Color(1.0f, 1.0f, 1.0f, 0);
    }

    /// <summary>
    /// Shows the object 3.2 seconds after starting and hides it 4.8 seconds later, 8 seconds in
    /// all.
    /// </summary>
    public IEnumerator ChangeEnableObject(GameObject obj)
    {
        yield return new WaitForSeconds(3.2f);
        obj.SetActive(true);
        yield return new WaitForSeconds(4.8f);
        obj.SetActive(false);
    }
}
