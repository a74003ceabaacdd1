using UnityEngine;
using System.Collections;

public class MainMenuControlsAlpha : MonoBehaviour
{
    public GameObject LoadingMessage;
    public GameObject GameSelectionMenu;
    //in the inspector, drag the gui style asset we created in the menu to here.
    //we will be drawing text as we expect the player to see.
    public GUIStyle customGuiStyle;
    public float xSize = 300f;
    public float ySize = 300f;
    public float xPos = 0.4f;
    public float yPos = 0.5f;


    //if we spend more than 2.5 seconds in this script, something has gone horribly wrong
    //push all our final settings, then try to start our first level.
    private bool loadALevelBackup = false;
    public bool drawLoadingMessage = false;

    //reference which we're on.
    private bool isOnGameSelectionSubMenu = false;
    private bool isOnOptionsSubMenu = false;
    //have we already chosen our mission, difficulty, and alpha settings,and now waiting for game to load?
    private bool loadingALevel = false;
    private int onceEvery10Updates;

    //used to easily escape from sub menus via simulated mouse right click.
    public GameObject gameSelectionBackButton;
    public GameObject playButton;
    public GameObject optionsBackButton;
    public GameObject optionsButton;
    public GameObject topButtonOfGameSelectionMenu;
    public GameObject topButtonOfOptionsMenu;
    /// <summary>
    /// Waits 2.5 s, the same length as the fade the button handlers start, then hides the selection
    /// menu, shows the loading label and loads levelNames[1]. Setting loadALevelBackup makes Update
    /// keep retrying that load for as long as this object survives.
    /// </summary>
    public IEnumerator loadFirstLevel()
    {
        yield return new WaitForSeconds(2.5f);

        GameSelectionMenu.SetActive(false);
        loadALevelBackup = true;
        drawLoadingMessage = true;
        // This gives OnGUI one frame to draw the loading label before the load is requested.
        yield return null;

        Application.LoadLevel(RROverseerScript.rrOverseerScript.levelNames[1]);
        yield break;
    }

    //draw loading message, if we've started loading our game.
    void OnGUI()
    {
        if (drawLoadingMessage)
        {
            GUI.depth = 0;
            // Position is a fraction of the screen and size is in pixels. For example, at
            // 1920x1080 with xPos 0.4 and yPos 0.5, the 300x300 label's top-left corner is at
            // (768, 540).
            GUI.Label(new Rect(Screen.width * xPos, Screen.height * yPos, xSize, ySize), "载入中…", customGuiStyle);
        }

    }
    // Use this for initialization
    void Start()
    {

    }

    public void singlePlayerButtonClicked()
    {

        // Set before the fade so Update stops handling back and Escape input while the level
        // loads.
        loadingALevel = true;
        RROverseerScript.rrOverseerScript.SetPlayerCount(1);
        StartCoroutine(loadFirstLevel());
        CameraFade.StartAlphaFade(Color.black, false, 2.5f, 0.0f, () => { });
    }

    public void twoPlayerButtonClicked()
    {
        loadingALevel = true;
        RROverseerScript.rrOverseerScript.SetPlayerCount(2);
        StartCoroutine(loadFirstLevel());
        CameraFade.StartAlphaFade(Color.black, false, 2.5f, 0.0f, () => { });
    }

    public void threePlayerButtonClicked()
    {

        loadingALevel = true;
        RROverseerScript.rrOverseerScript.SetPlayerCount(3);
        StartCoroutine(loadFirstLevel());
        CameraFade.StartAlphaFade(Color.black, false, 2.5f, 0.0f, () => { });
    }

    public void fourPlayerButtonClicked()
    {
        loadingALevel = true;
        RROverseerScript.rrOverseerScript.SetPlayerCount(4);
        StartCoroutine(loadFirstLevel());
        CameraFade.StartAlphaFade(Color.black, false, 2.5f, 0.0f, () => { });
    }


    public void exitClicked()
    {
        Application.Quit();
      
    }


    public void onGameSelectionSubMenu()
    {
        isOnGameSelectionSubMenu = true;
        // Moving the UI selection here makes keyboard and controller navigation start at the
        // submenu's top button.
        UICamera.selectedObject = topButtonOfGameSelectionMenu;
    }


    public void onOptionsSubMenu()
    {
        isOnOptionsSubMenu = true;
        UICamera.selectedObject = topButtonOfOptionsMenu;
    }

    //These functions should be called by checkboxes.
    public void setGraphicsQualityHigh()
    {
        RROverseerScript.rrOverseerScript.SaveGraphicsSetting("High");
    }

    public void setGraphicsQualityMedium()
    {
        RROverseerScript.rrOverseerScript.SaveGraphicsSetting("Medium");
    }

    public void setGraphicsQualityLow()
    {
        RROverseerScript.rrOverseerScript.SaveGraphicsSetting("Low");
    }

    public void setGraphicsQualityVeryLow()
    {
        RROverseerScript.rrOverseerScript.SaveGraphicsSetting("VeryLow");
    }

    public void visibleOptionsBackButtonPressed()
    {

        // This only acts while the options flag is set, which keeps the flag in step with the
        // on-screen back button.
        if (isOnOptionsSubMenu == true)
        {
            isOnOptionsSubMenu = false;
            UICamera.selectedObject = optionsButton;
        }
        return;

    }
    void Update()
    {

        //set alpha.If this object is still loaded after 2.5 seconds, it means we're not loading our level for some reason.
        //this would be a serious problem.If there's a problem like this, just try to go to our game.


        if (loadALevelBackup == true)
        {
            onceEvery10Updates++;
            // A count above 10 means a retry on every 11th frame. The counter then restarts from
            // 0.
            if (onceEvery10Updates > 10)
            {
                Application.LoadLevel(RROverseerScript.rrOverseerScript.levelNames[1]);
                onceEvery10Updates = 0;
            }
        }
		// Once a level is loading, the submenu back-navigation below is skipped.
		if(loadingALevel) return;
        // Right mouse or Escape closes whichever submenu is flagged. It sends OnClick to that
        // submenu's back button, as a click would, then reselects the button that opened it.
        if (Input.GetButtonUp("Fire2")
            || Input.GetKeyUp(KeyCode.Escape))//fire2 ~is~ right mousebutton
        {
            if (isOnGameSelectionSubMenu == true)
            {
                isOnGameSelectionSubMenu = false;
                gameSelectionBackButton.SendMessage("OnClick");
                UICamera.selectedObject = playButton;
            }
            if (isOnOptionsSubMenu == true)
            {
                isOnOptionsSubMenu = false;
                optionsBackButton.SendMessage("OnClick");
                UICamera.selectedObject = optionsButton;
            }
        }
    }
}
