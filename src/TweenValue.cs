/*
 * Coroutine tweens run by the caller: IETweenColor moves a sprite's colour to a target over time.
 */
using System.Collections;
using UnityEngine;

public class TweenValue
{
    public static IEnumerator IETweenColor(SpriteRenderer sprite, Color color, float time)
    {
        Color start = sprite.color;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            sprite.color = start + (color - start) * (t / time);
            yield return null;
        }
        sprite.color = color;
    }
}
