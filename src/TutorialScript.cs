using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// This script controls diplaying messages in a given scene to the player. 
/// The creator can either assign texture2d messages, in the inspector, that will display at the appropriate time.
/// or we can display custom strings of text in a given place (special setup) where the displayed test string will be built beforehand.
/// A message can also wait a set amount of time before it gets displayed.
/// Or we inform the player initially what moves his character can perform through tutorialMessage
/// </summary>
public class TutorialScript : PimpedMonoBehaviour
{
    /// <summary>
    /// One format object is shared by every text message; its text is overwritten before each draw.
    /// </summary>
    [TooltipAttribute("Our tutorial messages will be displayed with this font, this screen position,etc")]
    public SimpleGUITextString tutorialMessageFormat = null; //where on the screen our text will display, and the font it will display in if it is text

    //the actorReferences for each person that's playing the game.  We need this to determine what inputs there are associated with
    //the actors.  We can block out display of a tutorial message, for instance, if all involved actors are on the gamepad and not the keyboard. 
    ActorReferencesScript[] playerActors = null;

    //every message that will be displayed to the player is stored in this object array. You can create the message in either string form, or as a 2d texture
    [System.Serializable]
    public class TutorialMsg
    {
        /// <summary>
        /// If both keyboardOnly and gamepadOnly are set, only the gamepad check runs.
        /// </summary>
        public bool keyboardOnly = false;       //display the message only when playing with the keyboard version of the control scheme
        public bool gamepadOnly = false;        //for when you'll show setups that depend on the use of the gamepad. 
        /// <summary>
        /// Sets Time.timeScale to 0, which also holds back timed messages still waiting on
        /// WaitForSeconds until a player dismisses this one.
        /// </summary>
        public bool pauseGame = false;          //pause the game when this message is displayed.  Normally you would just freeze all object in the scene, but this is simpler.
        /// <summary>
        /// Zero or less queues the message at once; otherwise it waits that many seconds of scaled
        /// time.
        /// </summary>
        public float timeTilDisplay = 0f;       //just have this message appear after this much time has passed since the mission started. 
        public string tutorialText = null;      //the text that we'll display for this message. (e.g., 'Press the jump button to advance to the next meesage'
        public SimpleGUITexture tutorialImage = null;   //the simple gui texture that will display this message. Can either be this, or text
    }

    [TooltipAttribute("List of built-in tutorial messages that the game will display")]
    public TutorialMsg[] builtInTutorialMessages = null; //our tutorial messages that will get read and displayed in runtime

    //what messages should be displayed during a certain time in the tutorial scene
    private List<TutorialMsg> messageQueue = new List<TutorialMsg>();


    /// <summary>
    /// Disabling stops Update and OnGUI until a message is queued; coroutines started here keep
    /// running while the component is disabled.
    /// </summary>
    void Start()
    {
        //we have to turn off this script if it is not needed at the start of the scene, so we can turn off the gui initially. 
        enabled = false;
        AddBuiltInTutorialsToQueue();
    }


    void AddBuiltInTutorialsToQueue()
    {
        //figure out which messages we should diplay at what point.  For example, maybe a message diplayed a set number of seconds after the
        //game started
        foreach (TutorialMsg messageToReadInAbout in builtInTutorialMessages)
        {
            // Queue order follows when each delay ends, so a 2 s message comes before a 5 s one
            // whatever their array order.
            StartCoroutine(AddAndDisplayNewTutorialMessage(messageToReadInAbout));
        }
    }

    //add a new tutorial message into the queue.  If the tutorial message has a time- indicating that we want it displayed only after a 
    //certain amount of time passes- then we set that up
    public IEnumerator AddAndDisplayNewTutorialMessage(TutorialMsg messageToDisplay)
    {
        if (messageToDisplay.timeTilDisplay > 0)
        {
            yield return new WaitForSeconds(messageToDisplay.timeTilDisplay);
        }

        messageQueue.Add(messageToDisplay);
        // Re-enabling is what brings Update and OnGUI back after the queue has emptied.
        enabled = true; //turn on the updates for this script now, so that we can determine if the player has quit the message or not. 
    }

    //ercceive our actors for player 1 and2 if it exists. Since this is a tutorial message, we can share the same indices as input manager scripts referred
    //to in the scene. 
    public void SetPlayerActorsArray(ActorReferencesScript[] players)
    {
        // Must be set before the first message shows, since Update and OnGUI read playerActors[0].
        playerActors = players;
    }


    void Update()
    {
        //turn off this script if no messages are waiting to be diplayed.  This serves to turn off the gui as well, so
        //we want to use some sort of call to get this script back online when that changes!
        if (messageQueue.Count == 0)
        {
            // This is the only place the script turns itself off, and it happens only when the
            // queue is empty.
            enabled = false;
            return;
        }

        if (SceneControllerScript.sceneControllerScript.isGamePaused)
        {
            // While the scene is paused the message stays up and cannot be dismissed.
            return;
        }

        //if the tutorial message is only designed for the gamepad, then check whether this is a keyboard input.  If it is, then
        //remove the message 'cause the player couldn't see this over his fiddler anyway lol
        if (messageQueue[0].gamepadOnly)
        {
            // The first player's device alone decides whether device-specific messages are dropped
            // for everyone.
            if (playerActors[0].myInputManager.inputDevice == InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD)
            {
                messageQueue.RemoveAt(0);   //kill the message now. 
            }
        }
        else if (messageQueue[0].keyboardOnly) 
        {
            if (playerActors[0].myInputManager.inputDevice != InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD)
            {
                messageQueue.RemoveAt(0);   //kill the message now. 
            }
        }

        // A dropped message can empty the queue, so the rest of this frame is skipped before index
        // 0 is read.
        if (messageQueue.Count == 0)
        {
            return;
        }

        if (messageQueue[0].pauseGame)
        {
            Time.timeScale = 0f;
        }

        // Any player pressing deflect, Return or keypad Enter dismisses the message for everyone;
        // break stops a second removal in the same frame.
        foreach (ActorReferencesScript playerActor in playerActors)
        {
            //go to the next message once the player (any player in the scene) presses the 'deflect' button or the enter/return key. 
            if (playerActor.myInputManager.deflectPressed || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // Resetting the time scale unconditionally also lifts a pause set by this message.
                Time.timeScale = 1;
                messageQueue.RemoveAt(0);
                break;
            }
        }
    }

    void OnGUI()
    {
        // Filtering is repeated here because a message can be queued by its coroutine after this
        // frame's Update has run.
        if (messageQueue.Count > 0)
        {
            //Only display this message for players that are appropriate for the input device, either gamepad or keyboard. 
            if (messageQueue[0].gamepadOnly)
            {
                if (playerActors[0].myInputManager.inputDevice == InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD)
                {
                    messageQueue.RemoveAt(0);   //kill the message now. 
                    return;
                }

            }
            else if (messageQueue[0].keyboardOnly)
            {
                if (playerActors[0].myInputManager.inputDevice != InputManagerScript.EnumInputDevice.MOUSE_KEYBOARD)
                {
                    messageQueue.RemoveAt(0);   //kill the message now. 
                    return;
                }
            }
           
            //display this message associated with the player's camera. if it has a text message, or 2dtexture message
            foreach (ActorReferencesScript playerActor in playerActors)
            {
                // Text and image can both be set; each is drawn when present.
                if (messageQueue[0].tutorialText != null) //display our text if we have a text string for our message
                {
                    tutorialMessageFormat.text = messageQueue[0].tutorialText;
                    GUIScript.guiScript.DrawSimpleTextString(playerActor.myCamera, tutorialMessageFormat);
                }

                if (messageQueue[0].tutorialImage != null) //display the tutorial message if we have a 2d texture image for this
                {
                    GUIScript.guiScript.DrawSimpleGUITexture(playerActor.myCamera, messageQueue[0].tutorialImage);
                }
            }
        }
    }
}
