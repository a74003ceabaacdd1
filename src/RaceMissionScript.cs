using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// The race mission style lets multiple players/ai racers fight for position in a race.  
/// Players are split into their own seperate tiles on the screen if there are more than two. 
/// </summary>
public class RaceMissionScript : MissionScript
{
    [Tooltip("The triggerbox we'll use to determine when a rider has crossed the finish line")]
    public FinishLineRaceScript raceFinishLineZone = null; //the trigger volume that the player has to ride through to indicate that they've finished the race

    [Tooltip("A list of actors who are actually participating in the race (get a racing position).  So mission actors like cops woulnd't be included in this.")]
    public List<AIBikeController> ActorsInTheRace = new List<AIBikeController>(); //the actors racing eachother

    [Tooltip("This GUI element will hold the data for diplaying the message that the race is over")]
    public SimpleGUITextString raceFinishedGUITextTop = null; //the gui text structure we'll use
    [Tooltip("This GUI element will hold the data for diplaying a player's score")]
    public SimpleGUITextString raceFinishedGUITextBottom = null; //the gui text structure we'll use

    [Tooltip("This GUI element will hold a series of images, based on the racer's position in the race.")]
    public SimpleGUITexture racePositionGUITexture = null; //the gui texture we'll use to display a racer's place in the race
    [Tooltip("The images that will go into the 2d texture slot of racePositionGUITexture")]
    public Texture2D[] racePositionTextures;    //the different 2d images that will go in our racePositioNTexture place, based on the racer's place.
    private int highScore = 0;                  //just some high score variable I put here as a warning, to maintain this highscore by keeping track of the final scores of players. 

    [Tooltip("How long we wait after the start of the scene, until we display player positions in the race")]
    public float WaitTillDisplayRacerPositions = 5f;
    private bool displayCurrentRacerPlacesInRace = false;   //whether we're currently diplaying what place in the race every player is in.  Usually the game does this once
        //every player's starting position is determined. 
    private float RaceStartTime = 0; //the time it started. We use this to calculate a time bonus the player would get to indicate quickest racer
    private float TimeBetweenRiderPlaceUpdates = 0.5f;          //how long between when we update each racer's race position. 
    private PlayerEndRaceMissionData[] playersEndRaceData;      //if the player has reached the end of the race, then this array will hold information pertain 
        //to how that player performed in the race, along with what messages we'll display. 

    private ActorReferencesScript[] playerActorsInScene; //the player actors in the scene, grabbed from the scene controller script

    //used to keep track of the final position that those who haven't finished the race yet hold in it. 
    private List<ActorReferencesScript> FinalRacerPosition = new List<ActorReferencesScript>();
    //how many players have finished the race
    private int playerFinalRacePosition = 999; //what place did the player place?

    private int numberOfPlayersThatCrossedFinishLine = 0; //how many player riders have finished the race. 

    private float MaxTimeToCompleteRaceForBonusPts = 300f; //the maximum amount of time we'll take into account when calculating a player's race time. 

    /// <summary>
    /// One entry per human player who has finished, filled in RaceOverForPlayerRacer.
    /// </summary>
    public struct PlayerEndRaceMissionData 
    {
        public bool actorFinishedRace;  //has the actor finished the race?
        public Camera CameraOfActor;    //the camera we'll display data onto (top gui is top screen, bottom gui is bottom screen)

        public string topGUIMessage;    //the message we'll display in the top part of the screen for this racer
        public string bottomGUIMessage; //the message we'll display in the bottom part of the screen for this racer. 

        public int finalPlaceInRace;    //what the racer's final place was in the race. 
        public float finalRacerScore;   //total points the player racked in on the track.  This includes points from cars he knocked off, collecitble items, etc. plus a score multiplier
            //that he may have reached. 
    }

    //have the mission script start up the race or get everything prepared for it
    void Start()
    {
        // Without an overseer nothing else starts the mission, so it starts itself here.
        if (RROverseerScript.rrOverseerScript == null) //example sscene races
        {
            Debug.Log("WARNING!!! The scene doesn't have an RROverseer gameobject. Starting up mission on its own", gameObject);
            StartupMission();
        }
    }
    
    public override void StartupMission()
    {
        base.StartupMission();

        //if there are no racers listed in our 'actorsInRace' variable, that means the creator wanted all mission actors 
        // with AIbikecontrollers to race. 
        if (ActorsInTheRace.Count == 0) 
        {
            // An empty list is filled from actorsInMission, skipping entries without an AI bike
            // controller.
            Debug.Log("在这一比赛任务中，你的'actorsInRace'列表中没有特别列明任何角色。从actorsInMission列表自动获取。", gameObject);
            foreach (ActorReferencesScript currentActor in actorsInMission)
            {
                if (currentActor != null && currentActor.AIBikeControllerScript != null) //add the actors that were in the mission script's list to our list of actors
                {
                    ActorsInTheRace.Add(currentActor.AIBikeControllerScript);
                }
            }

        }

        //add every single actor with an input device that isn't set to AI as an actor that we're keeping track of.  This allows us to get the position of 
        //all players when they cross the finish line.  We'll keep track to the point where each player will take a different time to get through the race and still have a position
        //indicating where that player placed in the race.  In the case that a second player has a better time than another (cross the finish line later), the 2nd place spot goes to
        // the guy with the faster time now.
        foreach (ActorReferencesScript currentRider in SceneControllerScript.sceneControllerScript.AllMotorcycleRiders)
        {
            // Non-AI riders are always added here, whether or not the list was set in the
            // inspector.
            if (currentRider.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
            {
                ActorsInTheRace.Add(currentRider.AIBikeControllerScript);
            }
        }

        //if we can find the finish line zone, we can tell it where the mission script is located.  We'll need that when the player crosses
        // the finish line to pass news along. We can find this item by searching through child scripts.  Search this way for every script this
        // object and its children has
        SetupRaceFinishZoneReference();

        // Places are drawn only after loading finishes and WaitTillDisplayRacerPositions has
        // passed.
        StartCoroutine(WaitAndDisplayRacePosition());

        //record the time the race started. 
        RaceStartTime = Time.time;
        //since nobody's finished the race yet, we have a blank array to fill with race results. 
        playersEndRaceData = new PlayerEndRaceMissionData[0];
    }


    private void SetupRaceFinishZoneReference()
    {
        if (raceFinishLineZone)
        {
            raceFinishLineZone.SetRaceMissionScript(this);
        }
        else
        {
            Debug.Log("WARNING!!! Our race mission doesn't have a finishline zone assigned.  This is needed to know when racers finish the race.", gameObject);
        }
    }

    private IEnumerator WaitAndDisplayRacePosition()
    {
        // Polls every 0.1 s until loading ends, then waits the delay; loading done at 3 s with a 5
        // s delay shows places from about 8 s.
        while (!SceneControllerScript.sceneControllerScript.isGameFinishedLoading)
        {
            yield return new WaitForSeconds(0.1f);
        }
        
        yield return new WaitForSeconds(WaitTillDisplayRacerPositions);
        displayCurrentRacerPlacesInRace = true;
    }

    public override void OnGUI()
    {
        base.OnGUI();//display important dialogue

        if (displayCurrentRacerPlacesInRace)
        {
            DisplayRacerPlacesInRace();
        }

        //if a player has crossed the finish line and we're waiting to display the final results on screen, then
        //call the function that will do this. 
        if (playersEndRaceData != null)
        {
            // After StartupMission the array is empty rather than null, so this draws nothing
            // until a player finishes.
            DisplayRaceFinishedMessages();
        }
    }

    //display each player's current place in the race on that player's screen. 
    void DisplayRacerPlacesInRace()
    {
        if (playerActorsInScene != null)
        {
            for (int i = 0; i < playerActorsInScene.Length; i++)
            {
                // Places beyond the number of textures draw nothing; place 3 with three textures
                // uses index 2.
                if (racePositionTextures.Length >= playerActorsInScene[i].myAIbikeControlScript.currentRacePosition)
                {
                    racePositionGUITexture.texture = racePositionTextures[(playerActorsInScene[i].myAIbikeControlScript.currentRacePosition) - 1];
                    mainGUIScript.DrawSimpleGUITexture(playerActorsInScene[i].myCamera, racePositionGUITexture);
                }
            }
        }
        else //if we haven't gotten the player actors from the scene controller script yet, then grab them from there. 
        {
            // The player list is fetched on the first call, so nothing is drawn that frame.
            playerActorsInScene = SceneControllerScript.sceneControllerScript.GetComponent<SceneControllerScript>().GetPlayerActorsListArray();
        }
    }

    void DisplayRaceFinishedMessages()
    {
        // Every finished player's messages are drawn on their own camera each OnGUI call.
        foreach (PlayerEndRaceMissionData racerEndData in playersEndRaceData)
        {
            raceFinishedGUITextTop.text = racerEndData.topGUIMessage;
            mainGUIScript.DrawSimpleTextString(racerEndData.CameraOfActor, raceFinishedGUITextTop);

            raceFinishedGUITextBottom.text = racerEndData.bottomGUIMessage;
            mainGUIScript.DrawSimpleTextString(racerEndData.CameraOfActor, raceFinishedGUITextBottom);
        }
    }

    //when the racer has crossed the finish line (stepped inside the trigger volume of the end line), it ticks off the mission
    //script that called this function
    public void FinishLineCrossed(ActorReferencesScript actorThatCrossedTheFinishLine)
    {
        //if the actor that just crossed the finish line is not in our list of actors participating in the race, then
        //just ignore him and get the hell out of  here. 
        if (!ActorsInTheRace.Contains(actorThatCrossedTheFinishLine.AIBikeControllerScript))
        {
            // Riders outside the race get no place and keep their input.
            return;
        }

        // Place equals finish order, so the third rider to arrive gets 3.
        FinalRacerPosition.Add(actorThatCrossedTheFinishLine); // add the rider to the final racer position list, to indicate what place this guy finished in
        actorThatCrossedTheFinishLine.AIBikeControllerScript.currentRacePosition = FinalRacerPosition.Count; //update the racer's position in the race
        // Locking keeps other position updates from overwriting the final place.
        actorThatCrossedTheFinishLine.AIBikeControllerScript.lockRacerPosition = true; //lock his race position so it never changes from the final position it finished in
        actorThatCrossedTheFinishLine.myInputManager.ToggleBikeInputEnabled(false); //we're finished with the race, so disable our input

        RROverseerScript redneckOverseer = RROverseerScript.rrOverseerScript;  //just a shortcut. 

        //if the actor is human, then do the follow:
        if (actorThatCrossedTheFinishLine.myInputManager.inputDevice != InputManagerScript.EnumInputDevice.AI)
        {
            //if this racer's position on the game track is farther than its final position in the race, it means another racer fininshed the race quicker
            if (FinalRacerPosition.Count < playerFinalRacePosition)
            {
                // Keeps the best place any player reached; it starts at 999, so the first player
                // to finish always sets it.
                playerFinalRacePosition = FinalRacerPosition.Count;
            }

            // Counted for the check in the case with no overseer below.
            numberOfPlayersThatCrossedFinishLine++;

            RaceOverForPlayerRacer(actorThatCrossedTheFinishLine);
            if (redneckOverseer != null)
            {
                // When this reaches 0 the mission ends below.
                redneckOverseer.activePlayers--; //remove myself from the overall active player count.  If I am the last player alive, you and I both know
                    //that the next level will not happen without this line believe it or not. 
            }
        }

        //the game is one on one if assigned, and if the player racer finished the race FIRST we automatically go to the next level, regardless of 
        //how far the other player is from the finish line. OK this will happen if the player racer finished the race in second place as well
        // apparently.  We might just change that to not count.
        if (redneckOverseer != null)
        {
            // A player finishing first or second advances the level, even if other players are
            // still racing.
            if (playerFinalRacePosition == 1 || playerFinalRacePosition == 2)
            {
                AdvanceToNextLevel();
            }
            //OR if every player has finished the race, go to the next level.  This could be the case if you lost, and so did the other AI(?).  See the story, we'll
            //receive a 'restart mission' call before this function gets called.  This function will break with an error if that call was received, because everythings
            //destroyed, which is why that 'restartGameOnce' variable is in place. 
            if (redneckOverseer.activePlayers == 0 && !restartGameOnce)
            {
                // Both this and AdvanceToNextLevel can run in the same call when the last player
                // finishes first or second.
                EndTheMission();
            }
        }
        else //if this is not an RROverseer scene and is an AI race scene instead
        {
            //an AI race has the same end scene whether you come in 1st, 2nd, or 10th. 
            //End the race scene once all of the players in our list have crossed the finish line AND restarting the game isn't on our radar. 
            if ((numberOfPlayersThatCrossedFinishLine >= playerActorsInScene.Length) && !restartGameOnce)
            {
                // Without an overseer, the mission ends once as many players have finished as
                // there are player actors, whatever their places.
                EndTheMission();
            }
        }
    }

    void RaceOverForPlayerRacer(ActorReferencesScript actorThatCrossedTheFinishLine)
    {
        //reward the player racer with $400, regardless of place in the race. 
        actorThatCrossedTheFinishLine.myPlayerResourcesObj.AddToMoney(400);

        //make our final results array bigger when a player finishes the race
        playersEndRaceData = RRStaticFunctions.ExpandArray(playersEndRaceData, 1);
        // ExpandArray adds one slot; the fields below are written through the array index, because
        // a local copy of the struct would leave the array unchanged.
        int j = playersEndRaceData.Length - 1; //us dealing with zero-based array 

        //store the player's camera in here so we know where to display their race results. 
        //first store where we'll display data to for this racer. 
        playersEndRaceData[j].CameraOfActor = actorThatCrossedTheFinishLine.myCamera;

        //store the player's final place in the race, along with creating the message we're going to display on the top layer of his 
        //screen (indicating whether the player place 1st, second, etc)
        playersEndRaceData[j].finalPlaceInRace = actorThatCrossedTheFinishLine.myAIbikeControlScript.currentRacePosition;
        // The place text comes from ConvertRacePlaceToString, so place 3 reads as 3rd.
        playersEndRaceData[j].topGUIMessage = "你排名于" + ConvertRacePlaceToString(playersEndRaceData[j].finalPlaceInRace);

        //set this guy's message stuff, based on where he ended up. 

        if (playersEndRaceData[j].finalPlaceInRace == 1)
        {
            // Places 1 and 2 both report that the next level opens, which matches the advance
            // check in FinishLineCrossed.
            playersEndRaceData[j].bottomGUIMessage = "恭喜！你可以前往下一关卡！";
        }
        else if (playersEndRaceData[j].finalPlaceInRace == 2)
        {
            playersEndRaceData[j].bottomGUIMessage = "恭喜！你赢得第二！\r\n可以前往下一关卡。";
        }
        else
        {
            playersEndRaceData[j].bottomGUIMessage = "哇哦，连第二都没排上。\r\n下次加油，不要输得这么惨。";
        }
    }


    string ConvertRacePlaceToString(int placeInRace)
    {
        if (placeInRace == 1)
        {
            return "1st";
        }
        else if (placeInRace == 2)
        {
            return "2nd";
        }
        else if (placeInRace == 3)
        {
            return "3rd";
        }
        else
        {
            // Every place above 3 takes the suffix th, so 4 gives 4th and 12 gives 12th.
            return placeInRace.ToString() + "th";
        }

    }


}
