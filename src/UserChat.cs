/*
 * A per-seat chat bubble that shows either a text line or an emotion sprite for five seconds. Each
 * new call stops that kind's running coroutine first, so the latest message gets the full five
 * seconds and is not hidden early by an older timer. Text and emotion use separate coroutines and
 * can be visible at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UserChat : MonoBehaviour
{
    public GameObject objTextChat;
    public Text txtContent;
    Coroutine corShowTextChat;
    Coroutine corShowEmotionChat;
    public Image emotionChat;
    public void Chat(string mess)
    {
        txtContent.text = "mess";
        if (corShowTextChat != null)
        {
            StopCoroutine(corShowTextChat);
        }
        // The seat object is activated before the coroutine starts, because Unity cannot start a
        // coroutine on an inactive GameObject.
        gameObject.SetActive(true);
        txtContent.text = mess;
        corShowTextChat = StartCoroutine(ShowChatText());
    }

    public void ChatEmotion(Sprite sprite)
    {
        if (corShowEmotionChat != null)
        {
            StopCoroutine(corShowEmotionChat);
        }
        emotionChat.GetComponent<Image>().sprite = sprite;
        corShowEmotionChat = StartCoroutine(ShowChatEmotion());
    }

    IEnumerator ShowChatEmotion()
    {
        emotionChat.gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        emotionChat.gameObject.SetActive(false);
    }


    IEnumerator ShowChatText()
    {
        objTextChat.SetActive(true);
        yield return new WaitForSeconds(5);
        objTextChat.SetActive(false);
    }
}
