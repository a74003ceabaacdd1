/*
 * Restores the saved graphics preset in the options menu when it starts, by sending OnClick to the
 * checkbox whose name matches the stored "Graphics" preference; an unset preference (empty string)
 * or any unknown value selects High.
 */
using UnityEngine;

public class OptionsMenuAlpha : MonoBehaviour
{
	public GameObject highGraphicsCheckBox;
	public GameObject mediumGraphicsCheckBox;
	public GameObject lowGraphicsCheckBox;
	public GameObject veryLowGraphicsCheckBox;


	// Use this for initialization
	void Start ()
	{
	    string gfx =PlayerPrefs.GetString("Graphics");
		switch(gfx)
		{
			case "High":
			highGraphicsCheckBox.SendMessage("OnClick");
			break;
			case "Medium":
			mediumGraphicsCheckBox.SendMessage("OnClick");
			break;
			case "Low":
			lowGraphicsCheckBox.SendMessage("OnClick");
			break;
			case "VeryLow":
			veryLowGraphicsCheckBox.SendMessage("OnClick");
			break;
			default:
			highGraphicsCheckBox.SendMessage("OnClick");
			break;
		}
	}
}
