// Stand-in for NGUI (Tasharen Entertainment): UIToggle, a checkbox; those of one group (not 0) are radio buttons.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public int group;
    public bool value;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    // Sent by UICamera when clicked. In a group: checks this one, unchecks the others of the group and calls
    // onChange, if it was not checked yet. Alone (group 0): flips and calls onChange.
    void OnClick()
    {
        if (!enabled)
            return;
        if (group == 0)
        {
            value = !value;
            EventDelegate.Execute(onChange);
            return;
        }
        if (value)
            return;
        foreach (UIToggle other in FindObjectsOfType<UIToggle>())
        {
            if (other != this && other.group == group)
                other.value = false;
        }
        value = true;
        EventDelegate.Execute(onChange);
    }
}
