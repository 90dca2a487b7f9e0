/*
 * Slides a RectTransform in or out horizontally by moving its pivot in steps of 0.05, with the
 * caller running each coroutine. A pivot of -0.5 places the rect one full width to the right of
 * its normal spot, and 1.5 places it one width to the left, so each slide covers one width in
 * about 20 steps. The two "To" methods destroy the object when they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectChangePage {

	public IEnumerator FromRight(RectTransform rectTrsf)
    {
        // Starts one width to the right, then moves left into place.
        rectTrsf.pivot = new Vector2(-0.5f, 0.5f);
        Debug.Log("pivot "+rectTrsf.pivot);
        while (rectTrsf.pivot.x < 0.5f)
        {
            rectTrsf.pivot = new Vector2(rectTrsf.pivot.x + 0.05f, 0.5f);
            Debug.Log("plus "+ rectTrsf.pivot.x);
            yield return new WaitForSeconds(0.005f);
        }
        // Floating-point steps may not land exactly on 0.5, so the pivot is snapped there at the
        // end.
        rectTrsf.pivot = new Vector2(0.5f, 0.5f);
        Debug.Log("destinat pivot " + rectTrsf.pivot);
    }

    public IEnumerator FromLeft(RectTransform rectTrsf)
    {
        rectTrsf.pivot = new Vector2(1.5f, 0.5f);
        while (rectTrsf.pivot.x > 0.5f)
        {
            rectTrsf.pivot = new Vector2(rectTrsf.pivot.x - 0.05f, 0.5f);
            yield return new WaitForSeconds(0.005f);
        }
        rectTrsf.pivot = new Vector2(0.5f, 0.5f);
    }

    public IEnumerator ToLeft(RectTransform rectTrsf)
    {
        rectTrsf.pivot = new Vector2(0.5f, 0.5f);
        while (rectTrsf.pivot.x < 1.5f)
        {
            rectTrsf.pivot = new Vector2(rectTrsf.pivot.x + 0.05f, 0.5f);
            yield return new WaitForSeconds(0.005f);
        }
        GameObject.Destroy(rectTrsf.gameObject);
    }

    public IEnumerator ToRight(RectTransform rectTrsf)
    {
        rectTrsf.pivot = new Vector2(0.5f, 0.5f);
        while (rectTrsf.pivot.x > -0.5f)
        {
            rectTrsf.pivot = new Vector2(rectTrsf.pivot.x - 0.05f, 0.5f);
            yield return new WaitForSeconds(0.005f);
        }
        GameObject.Destroy(rectTrsf.gameObject);

    }
}
