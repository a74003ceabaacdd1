// Stand-in for NGUI (Tasharen Entertainment): UIButton, which calls its onClick delegates when clicked.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // Sent by UICamera (SendMessage("OnClick")) when the button is clicked.
    void OnClick()
    {
        if (enabled)
            EventDelegate.Execute(onClick);
    }
}
