/*
 * Plays the floating money text shown when a player eats a fish: it pops up at a point, grows,
 * then shrinks and flies to the player before it is destroyed. The static instance is set in
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EffectManager : MonoBehaviour
{
    public static EffectManager instance;
    
    void Awake()
    {
        instance = this;
    }
    public Text pfTextEatFish;
    /// <summary>
    /// The Vector2 start point becomes a Vector3 with z = 0 when passed to the coroutine.
    /// </summary>
    public void PlayerEatFish(Player player, int _money, Vector2 posStart) {
        StartCoroutine(IEEffectEatFish(player, _money, posStart));
    }
    IEnumerator IEEffectEatFish(Player player, int _money, Vector3 posStart)
    {
        Text textEffect = Instantiate(pfTextEatFish);
        textEffect.text = Utility.ConvertMoneyFormat(_money);
        textEffect.gameObject.SetActive(true);
        textEffect.transform.position = posStart;
        textEffect.transform.SetParent(this.transform);
        textEffect.transform.localScale = new Vector3(0, 0, 0);
        // Waits one frame at zero scale after parenting, then grows toward 2 over 2 seconds; after
        // 1 second it shrinks to 0 and moves to the player over 0.5 seconds, and it is destroyed
        // when that ends.
        yield return new WaitForEndOfFrame();
        iTween.ScaleTo(textEffect.gameObject, new Vector3(2, 2, 2), 2f);
        yield return new WaitForSeconds(1);
        iTween.ScaleTo(textEffect.gameObject, new Vector3(0, 0, 0), 0.5f);
        iTween.MoveTo(textEffect.gameObject, player.transform.position, 0.5f);
        yield return new WaitForSeconds(0.5f);
        Destroy(textEffect.gameObject);
    }
}
