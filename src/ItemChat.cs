/*
 * One row in the chat log whose text is set by one of the SetMessage variants, each building a
 * rich-text string with a coloured name prefix.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemChat : MonoBehaviour
{
    [SerializeField] Text labelMessage;
    [SerializeField] Image imgAvt;
    [SerializeField] GameObject ObjAvt;

    public void SetMessage(string message)
    {
      
        labelMessage.text = message;
    }

    /// <summary>
    /// The only variant that sets the avatar image; the others leave imgAvt unchanged.
    /// </summary>
    public void SetMessage(string message, string NameUser, Sprite avt)
    {
        string str = "<color= #0000a0ff>" + NameUser + ": </color>";
        str += message;

        labelMessage.text = str;

        imgAvt.sprite = avt;
    }

    public void SetMessage(string message, string nameUser )
    {
        string str = "<size=30><color=blue>" + nameUser + ": </color></size>";
        str += message;

        labelMessage.text = str;
    }

    public void SetMessageSystem(string message)
    {
        // The entire system text is shown in blue with a trailing colon, with no separate body.
        string str = "<size=30><color=blue>" + message + ": </color></size>";

        labelMessage.text = str;
    }
}
