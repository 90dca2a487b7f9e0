/*
 * While enabled, swaps the Image between two sprites every speed seconds, always starting on spr1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectTwoImage : MonoBehaviour
{

    public Sprite spr1, spr2;
    Image img;
    bool showFirst;
    public float speed = 0.3f;
    void Awake()
    {
        img = this.gameObject.GetComponent<Image>();
    }

    void OnEnable()
    {
        // Resetting the flag makes each enable start on spr1; Unity stops the coroutine when the
        // object is deactivated.
        showFirst = true;
        StartCoroutine(ChangeTwoImage());
    }

    IEnumerator ChangeTwoImage()
    {
        while (true)
        {
            if (showFirst)
                img.sprite = spr1;
            else
                img.sprite = spr2;
            showFirst = !showFirst;
            yield return new WaitForSeconds(speed);
        }
    }
}
