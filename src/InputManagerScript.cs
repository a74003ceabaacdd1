using UnityEngine;
using JsonFx.Json;
using XInputDotNetPure; // Required in C#

public class InputManagerScript : PimpedMonoBehaviour
{
    //0,1,2,3 gamepad, 4 KM, 5 AI
    [TooltipAttribute("What gamepad will be used to control this particular player, or if it's AI controlled.")]
    public EnumInputDevice inputDevice;
    bool boolDEBUG1 = false, boolDEBUG2 = false;
    float floatDEBUG1 = 0f;
    //Used for turning, leaning, and jump cones:
    public float horizontal, vertical;

    //Used for acceleration and braking:
    public float gasPedal;
    public float gasPedalPressed;
    public float brakePedal;
    public bool nitro, nitroPressed;
    bool nitroReleased;

    //Used for camera rotation (using a joystick on the gamepad):
    public float horizontalCamera;
    public float verticalCamera;

    //For aiming down guns, press and hold:
    public bool zoomAimPressed;

    //Guns
    public bool gunFire, gunFirePressed;
    bool gunFireReleased;
    public bool chooseWeaponUpPressed;
    public bool chooseWeaponLeftPressed;
    public bool chooseWeaponRightPressed;
	public bool chooseWeaponUpReleased = true;
	public bool chooseWeaponLeftReleased = true;
	public bool chooseWeaponRightReleased = true;

    //HighFive Nunchucks ONLY!
    public bool leftAttackPressed;
    public bool rightAttackPressed;
    public bool kickPressed;
    public bool deflectPressed;
    bool deflectReleased;
    bool weakAttackReleased;
    bool strongAttackReleased;
    bool kickReleased;

    //For pausing the game and menu interaction
    public bool pauseButtonPressed;
    public bool DEBUGpauseButtonPressed;
    public bool backButtonPressed;
    bool pauseButtonReleased;
    bool DEBUGpauseButtonReleased;
    bool backButtonReleased;

    string Input_Block;

    public float lastRealGasPedalReading;

    private bool inputCurrentlyEnabled = true;

    private bool isServer;

    public float HorizontalCameraDeadZone = 0.12f;
    public float VerticalCameraDeadZone = 0.12f;

    bool doubleTapGasForNitro = true;

    //How often to get inputs from the XBox 360 controller via the XInput C# DLL; 
    //it's set to every 5 fixed updates for a performance boost, and because there is a noticable performance 
    //drop if you check for inputs every fixed update for too many XBox 360 controllers:
    int fixedUpdatesSinceLastInputRead;
    int HowOftenToGetFixedUpdateInputReads = 5;

    //Variables for double tap on Gas Pedal in KM mode for nitro:
    EnumNitroStateMouseAndKeyboard nitroDoubleTapState_MouseAndKeyboard;
    EnumNitroStateXInput nitroDoubleTapState_XInput;
    string Input_GasPedalForNitroDoubleTap = "GasForNitroDoubleTap";
    /// <summary>
    /// Shared by the keyboard and gamepad double-tap detectors.
    /// </summary>
    float DurationOfWaitForSecondNitroTap = 0.5f;
    float momentOfFirstNitroTapOfTwo;

    //Moved from DriverScript, because rumble effects should be on going until the timer runs out, even if the bike is no longer active
    float timeOfLeftRumbleChange, timeOfRightRumbleChange;
    float durationOfCurrentLeftRumbleImpulse;
    float durationOfCurrentRightRumbleImpulse;
    float currentLeftMotorRumbleStrength;
    float currentRightMotorRumbleStrength;

    private float mostRecentHorizontalDirection;

    public float gasPedalMultiplier = 1f;

    //Refers to C# DLL for XBox 360 controllers:
    private PlayerIndex myXInputGamepadIndex;
    private GamePadState xInputCurrentGamepadState;

    //Unity Hookups:
    string Input_HorizontalAxis = "Steer (Mouse&KeyboardOnly)";

    string Input_GasPedal = "Gas (Mouse&KeyboardOnly)";

    string Input_HandBrake = "HandBrake (Mouse&KeyboardOnly)";

    string Input_Nitro = "Nitro (Mouse&KeyboardOnly)";

    string Input_AttackRight = "Attack Right (Mouse&KeyboardOnly)";

    string Input_AttackLeft = "Attack Left (Mouse&KeyboardOnly)";

    string Input_Kick = "Kick (Mouse&KeyboardOnly)";

    string Input_SelectWeaponOne = "Select Weapon 1 (Mouse&KeyboardOnly)";

    string Input_SelectWeaponTwo = "Select Weapon 2 (Mouse&KeyboardOnly)";

    string Input_SelectWeaponThree = "Select Weapon 3 (Mouse&KeyboardOnly)";

    string Input_CameraHorizontal = "Camera Horizontal (Mouse&KeyboardOnly)";

    string Input_CameraVertical = "Camera Vertical (Mouse&KeyboardOnly)";

    string Input_Deflect = "Deflect (Mouse&KeyboardOnly)";

    //For assigning a controller to a bike:
    public enum EnumInputDevice
    {
        GAMEPAD_1,
        GAMEPAD_2,
        GAMEPAD_3,
        GAMEPAD_4,
        MOUSE_KEYBOARD,
        AI
    }
    /// <summary>
    /// Keyboard double-tap states. The default value is READY_FOR_1ST_TAP.
    /// </summary>
    private enum EnumNitroStateMouseAndKeyboard
    {
        READY_FOR_1ST_TAP,
        FIRST_TAP_PRESSED,
        READY_FOR_2ND_TOUCH,
        NITRO_ENGAGED
    }
    /// <summary>
    /// Gamepad double-tap states. The default value is READY_FOR_1ST_RELEASE, which waits for the
    /// trigger to drop before counting taps.
    /// </summary>
    private enum EnumNitroStateXInput
    {
        READY_FOR_1ST_RELEASE,
        AFTER_1ST_RELEASE,
        AFTER_FIRST_TAP,
        AFTER_SECOND_RELEASE,
        NITRO_ENGAGED
    }
    //Use this for initialization
    void Start()
    {
        // Starts the counter at the threshold so the first FixedUpdate after play starts reads at
        // once instead of waiting a full cycle.
        fixedUpdatesSinceLastInputRead = HowOftenToGetFixedUpdateInputReads;
        isServer = SceneControllerScript.sceneControllerScript.isServer;

        //ASSIGN INPUTS TO THE KEYBOARD OR GAMEPADS:
        if (!isServer && inputDevice != EnumInputDevice.AI)
        {
            ToggleInputDevice(inputDevice);
        }
    }

    public void ToggleInputDevice(EnumInputDevice inputDeviceForThisActor)
    {
        inputDevice = inputDeviceForThisActor;
        // For AI no gamepad case matches, so the XInput index keeps its previous value.
        if (inputDevice != EnumInputDevice.MOUSE_KEYBOARD) AssignMyGamepadIndexForXInputDll();
    }

    void AssignMyGamepadIndexForXInputDll()
    {
        if (inputDevice == EnumInputDevice.GAMEPAD_1)
        {
            myXInputGamepadIndex = PlayerIndex.One;
        }
        else if (inputDevice == EnumInputDevice.GAMEPAD_2)
        {
            myXInputGamepadIndex = PlayerIndex.Two;
        }
        else if (inputDevice == EnumInputDevice.GAMEPAD_3)
        {
            myXInputGamepadIndex = PlayerIndex.Three;
        }
        else if (inputDevice == EnumInputDevice.GAMEPAD_4)
        {
            myXInputGamepadIndex = PlayerIndex.Four;
        }
    }

    //To make sure there are no input delays, input reading must only be done during FixedUpdate()!
    public virtual void FixedUpdate()
    {
        // Nothing is read before play starts, so all inputs keep their defaults until then.
        if (SceneControllerScript.sceneControllerScript.playHasStarted == false) return;
        //GET INPUTS:
        if (!isServer && inputDevice != EnumInputDevice.AI)
        {
            // The counter reads on one call and then counts 0 through 5, so with a threshold of 5
            // the gamepad is polled on every sixth FixedUpdate, not every fifth.
            if (fixedUpdatesSinceLastInputRead >= HowOftenToGetFixedUpdateInputReads)
            {
                ReadFixedUpdateInputs();
                fixedUpdatesSinceLastInputRead = 0;
            }
            else
            {
                fixedUpdatesSinceLastInputRead++;
            }
        }
    }

    void ReadFixedUpdateInputs()
    {
        if (inputDevice != EnumInputDevice.MOUSE_KEYBOARD)
        {
            xInputCurrentGamepadState = GamePad.GetState(myXInputGamepadIndex);
            GetAnalogInputsUsingXInputDll();
        }
        else
        {
            GetAnalogInputUsingMouseAndKeyboard();
        }
    }

    /// <summary>
    /// When input is disabled the axes keep their last values; they are not zeroed.
    /// </summary>
    void GetAnalogInputsUsingXInputDll()
    {
        //If this object's bike controls should be enabled right now:
        if (inputCurrentlyEnabled)
        {
            horizontal = xInputCurrentGamepadState.ThumbSticks.Left.X;
            vertical = xInputCurrentGamepadState.ThumbSticks.Left.Y;
            horizontalCamera = DeadZoneSmooth(xInputCurrentGamepadState.ThumbSticks.Right.X, HorizontalCameraDeadZone);
            verticalCamera = DeadZoneSmooth(-xInputCurrentGamepadState.ThumbSticks.Right.Y, VerticalCameraDeadZone);
            brakePedal = xInputCurrentGamepadState.Triggers.Left;
            // The multiplier applies only to the gamepad trigger; the keyboard gas axis is used as
            // read.
            gasPedal = xInputCurrentGamepadState.Triggers.Right * gasPedalMultiplier;
        }
    }

    void GetAnalogInputUsingMouseAndKeyboard()
    {
        //If this object's bike controls should be enabled right now:
        if (inputCurrentlyEnabled)
        {
            horizontal = Input.GetAxis(Input_HorizontalAxis);
            gasPedal = Input.GetAxis(Input_GasPedal);
            brakePedal = Input.GetAxis(Input_HandBrake);
            horizontalCamera = Input.GetAxis(Input_CameraHorizontal);
            verticalCamera = Input.GetAxis(Input_CameraVertical);
        }
    }

    public void Update()
    {
        if (SceneControllerScript.sceneControllerScript.playHasStarted == false) return;
        //READ INPUTS EVERY UPDATE, BECAUSE IT CAN FEEL BAD TO MISS A PRESS:
        if (SceneControllerScript.sceneControllerScript.isGamePaused && inputDevice != EnumInputDevice.AI)
        {
            // While paused, the analog axes are read every Update so menus get fresh values
            // regardless of the FixedUpdate polling cycle.
            ReadFixedUpdateInputs();
        }
        if (!isServer)
        {
            // Keeps the last nonzero steering value, so a direction is still known after the stick
            // returns to centre.
            if (horizontal != 0) mostRecentHorizontalDirection = horizontal;
            if (inputDevice != EnumInputDevice.AI) ReadUpdateInputs();
        }

    }

    void ReadUpdateInputs()
    {
        if (inputDevice != EnumInputDevice.MOUSE_KEYBOARD)
        {
            GetDigitalInputsUsingXInputDll();
            // Called every Update even when input is disabled, so a timed rumble still stops when
            // it expires.
            CheckForRumbleShutoff();
        }
        else
        {
            GetDigitalInputsFromMouseAndKeyboard();
        }
    }

    void GetDigitalInputsUsingXInputDll()
    {
        //If this object's drivercontroller or weaponscript should be enabled right now:
        if (inputCurrentlyEnabled)
        {
            // Fetched again every Update because FixedUpdate polls only periodically. Both reads
            // write the same field, so the analog read uses whatever state is current.
            xInputCurrentGamepadState = GamePad.GetState(myXInputGamepadIndex);
                                                                                //Use this for XBox controller (not just "Joystick Button #", comes from XInput C# DLL):
            GetNitroDoubleTapInput_XInputDll();

            //XInput's concept of button pressed equals this project's concept of gun fired:
            if (xInputCurrentGamepadState.Buttons.RightShoulder == ButtonState.Pressed)
            {
                gunFire = true;
            }
            else
            {
                gunFire = false;
            }
            // gunFire stays true while the shoulder button is held; gunFirePressed is true only on
            // the Update where the press begins.
            gunFirePressed = GetXInputButtonPressed(xInputCurrentGamepadState.Buttons.RightShoulder, ref gunFireReleased);
            pauseButtonPressed = GetXInputButtonPressed(xInputCurrentGamepadState.Buttons.Start, ref pauseButtonReleased);
            backButtonPressed = GetXInputButtonPressed(xInputCurrentGamepadState.Buttons.Back, ref backButtonReleased);

            kickPressed = GetXInputButtonPressed(xInputCurrentGamepadState.Buttons.B, ref kickReleased);
            leftAttackPressed = GetXInputButtonPressed(xInputCurrentGamepadState.Buttons.X, ref weakAttackReleased);
            rightAttackPressed = GetXInputButtonPressed(xInputCurrentGamepadState.Buttons.Y, ref strongAttackReleased);
            deflectPressed = GetXInputButtonPressed(xInputCurrentGamepadState.Buttons.A, ref deflectReleased);

            chooseWeaponUpPressed = GetXInputButtonPressed(xInputCurrentGamepadState.DPad.Up, ref chooseWeaponUpReleased);
            chooseWeaponLeftPressed = GetXInputButtonPressed(xInputCurrentGamepadState.DPad.Left, ref chooseWeaponLeftReleased);
            chooseWeaponRightPressed = GetXInputButtonPressed(xInputCurrentGamepadState.DPad.Right, ref chooseWeaponRightReleased);
        }
        else
        {
            // Clears only the one-shot and held flags; the released flags keep their values while
            // input is disabled.
            pauseButtonPressed = false;
            backButtonPressed = false;
            gunFirePressed = false;
            kickPressed = false;
            leftAttackPressed = false;
            rightAttackPressed = false;
            deflectPressed = false;
            chooseWeaponUpPressed = false;
            chooseWeaponLeftPressed = false;
            chooseWeaponRightPressed = false;
            gunFire = false;
            nitro = false;
        }
    }

    void GetDigitalInputsFromMouseAndKeyboard()
    {
        //If this object's drivercontroller or weaponscript shouldn't be enabled right now, nothing is pressed:
        if (!inputCurrentlyEnabled)
        {
            nitro = false;
            rightAttackPressed = false;
            leftAttackPressed = false;
            kickPressed = false;
            deflectPressed = false;
            chooseWeaponLeftPressed = false;
            chooseWeaponUpPressed = false;
            chooseWeaponRightPressed = false;
            return;
        }

        //Nitro has double tap functionality for Mouse & Keyboard only:
        GetNitroDoubleTapInput_MouseAndKeyboard();
        nitro = Input.GetButton(Input_Nitro);

        rightAttackPressed = Input.GetButtonDown(Input_AttackRight);
        leftAttackPressed = Input.GetButtonDown(Input_AttackLeft);
        kickPressed = Input.GetButtonDown(Input_Kick);
        deflectPressed = Input.GetButtonDown(Input_Deflect);
        chooseWeaponLeftPressed = Input.GetButtonDown(Input_SelectWeaponOne);
        chooseWeaponUpPressed = Input.GetButtonDown(Input_SelectWeaponTwo);
        chooseWeaponRightPressed = Input.GetButtonDown(Input_SelectWeaponThree);
    }

    void GetNitroDoubleTapInput_MouseAndKeyboard()
    {
        if (nitroDoubleTapState_MouseAndKeyboard == EnumNitroStateMouseAndKeyboard.NITRO_ENGAGED)
        {
            nitroPressed = false;
            // At this point nitro still holds the value set by the Nitro button on the previous
            // Update, so the engaged state resets only once that button was up on the last frame.
            if (nitro == false)
            {
                nitroDoubleTapState_MouseAndKeyboard = EnumNitroStateMouseAndKeyboard.READY_FOR_1ST_TAP;
            }
        }
        else if (nitroDoubleTapState_MouseAndKeyboard == EnumNitroStateMouseAndKeyboard.READY_FOR_1ST_TAP)
        {
            if (Input.GetButtonDown(Input_GasPedalForNitroDoubleTap))
            {
                momentOfFirstNitroTapOfTwo = Time.time;
                nitroDoubleTapState_MouseAndKeyboard = EnumNitroStateMouseAndKeyboard.FIRST_TAP_PRESSED;
            }
        }
        else if (nitroDoubleTapState_MouseAndKeyboard == EnumNitroStateMouseAndKeyboard.FIRST_TAP_PRESSED)
        {
            // The 0.5 s window runs from the first press, not from its release. Example: press at
            // 10.0, release at 10.2, press again at 10.4 engages nitro, but a second press at 10.6
            // resets instead.
            if (Time.time > momentOfFirstNitroTapOfTwo + DurationOfWaitForSecondNitroTap)
            {
                nitroDoubleTapState_MouseAndKeyboard = EnumNitroStateMouseAndKeyboard.READY_FOR_1ST_TAP;
            }
            else if (Input.GetButton(Input_GasPedalForNitroDoubleTap) == false)
            {
                nitroDoubleTapState_MouseAndKeyboard = EnumNitroStateMouseAndKeyboard.READY_FOR_2ND_TOUCH;
            }
        }
        else if (nitroDoubleTapState_MouseAndKeyboard == EnumNitroStateMouseAndKeyboard.READY_FOR_2ND_TOUCH)
        {
            if (Time.time > momentOfFirstNitroTapOfTwo + DurationOfWaitForSecondNitroTap)
            {
                nitroDoubleTapState_MouseAndKeyboard = EnumNitroStateMouseAndKeyboard.READY_FOR_1ST_TAP;
            }
            else if (Input.GetButton(Input_GasPedalForNitroDoubleTap))
            {
                nitroPressed = true;
                nitroDoubleTapState_MouseAndKeyboard = EnumNitroStateMouseAndKeyboard.NITRO_ENGAGED;
            }
        }
    }

    void GetNitroDoubleTapInput_XInputDll()
    {
        // The right trigger drives both gas and nitro. Nitro counts as held above 0.1, a lower bar
        // than the 0.35/0.7 used for tap detection.
        float currentTriggerPosition = xInputCurrentGamepadState.Triggers.Right;

        if (currentTriggerPosition > 0.1f) nitro = true;
        else nitro = false;

        if (nitroDoubleTapState_XInput == EnumNitroStateXInput.NITRO_ENGAGED)
        {
            nitroPressed = false;
            // Engaged nitro ends only when the trigger drops to 0.1 or less, so easing off partway
            // keeps it engaged.
            if (currentTriggerPosition <= 0.1f)
            {
                nitroDoubleTapState_XInput = EnumNitroStateXInput.READY_FOR_1ST_RELEASE;
            }
        }
        else if (nitroDoubleTapState_XInput == EnumNitroStateXInput.READY_FOR_1ST_RELEASE)
        {
            // Starts here with the trigger possibly already held, so it must drop to 0.35 or less
            // before any tap is counted.
            if (currentTriggerPosition <= 0.35f)
            {
                nitroDoubleTapState_XInput = EnumNitroStateXInput.AFTER_1ST_RELEASE;
            }
        }
        else if (nitroDoubleTapState_XInput == EnumNitroStateXInput.AFTER_1ST_RELEASE)
        {
            // A full press is above 0.7 and a release is at or below 0.35. The gap means a trigger
            // wobbling around one value can't count as a tap.
            if (currentTriggerPosition > 0.7f)
            {
                momentOfFirstNitroTapOfTwo = Time.time;
                nitroDoubleTapState_XInput = EnumNitroStateXInput.AFTER_FIRST_TAP;
            }
        }
        else if (nitroDoubleTapState_XInput == EnumNitroStateXInput.AFTER_FIRST_TAP)
        {
            if (Time.time > momentOfFirstNitroTapOfTwo + DurationOfWaitForSecondNitroTap)
            {
                nitroDoubleTapState_XInput = EnumNitroStateXInput.READY_FOR_1ST_RELEASE;
            }
            else if (currentTriggerPosition <= 0.35f)
            {
                nitroDoubleTapState_XInput = EnumNitroStateXInput.AFTER_SECOND_RELEASE;
            }
        }
        else if (nitroDoubleTapState_XInput == EnumNitroStateXInput.AFTER_SECOND_RELEASE)
        {
            if (Time.time > momentOfFirstNitroTapOfTwo + DurationOfWaitForSecondNitroTap)
            {
                nitroDoubleTapState_XInput = EnumNitroStateXInput.READY_FOR_1ST_RELEASE;
            }
            else if (currentTriggerPosition > 0.7f)
            {
                nitroDoubleTapState_XInput = EnumNitroStateXInput.NITRO_ENGAGED;
                // nitroPressed is true for one Update only; the next call lands in NITRO_ENGAGED
                // and clears it.
                nitroPressed = true;
            }
        }
    }

    //Offbeat technique that I made up to get around the press check for the XInput wrapper:
    //Makes the state of a button true as long as the state is pressed, but only true once per press, until set to false again:
    bool GetXInputButtonPressed(ButtonState currentStateOfButton, ref bool hasButtonBeenReleased)
    {
        //If the state of the button is pressed, AND it was previously released:
        if (currentStateOfButton == ButtonState.Pressed)
        {
            // Each button needs its own released flag, passed by ref. A flag that starts false
            // ignores a button that is already held at the first read until it has been seen up
            // once. The D-pad flags start true, so a held D-pad direction counts as a press at
            // once.
            if (hasButtonBeenReleased == true)
            {
                hasButtonBeenReleased = false;
                return true;
            }
            else
            {
                return false;
            }
        }
        //If the state of the button isn't pressed:
        else
        {
            hasButtonBeenReleased = true;
            return false;
        }
    }

    bool GetXInputTriggerPressed(float currentStateOfTrigger, ref bool hasTriggerBeenReleased)
    {
        //If the state of the trigger is fully press, AND it was previously released:
        if (currentStateOfTrigger >= 0.1f)
        {
            if (hasTriggerBeenReleased == true)
            {
                hasTriggerBeenReleased = false;
                return true;
            }
            else
            {
                return false;
            }
        }
        //If the state of the button isn't pressed:
        else
        {
            hasTriggerBeenReleased = true;
            return false;
        }
    }

    //Make the input start off light, and get stronger as you hold it down (that keeps it a smooth transition):
    float DeadZoneSmooth(float rawInput, float myDeadZone)
    {
        if (Mathf.Abs(rawInput) < myDeadZone)
        {
            return 0.0f;
        }
        else
        {
            // Rescales the part past the dead zone back to 0..1 so output starts at zero instead
            // of jumping. With dead zone 0.12, raw 0.56 gives (0.56 - 0.12) / 0.88 = 0.5, and raw
            // -1 gives -1. The dead zone must stay below 1, or the factor divides by zero or turns
            // negative.
            return ((Mathf.Abs(rawInput) - myDeadZone) * (1f / (1f - myDeadZone))) * Mathf.Sign(rawInput);
        }
    }

    void CheckForRumbleShutoff()
    {
        // An impulse started at 3.0 s with duration 0.25 is zeroed on the first Update after 3.25
        // s. Vibration is resent every call with the stored strengths.
        if (Time.time > timeOfLeftRumbleChange + durationOfCurrentLeftRumbleImpulse)
        {
            currentLeftMotorRumbleStrength = 0;
        }
        if (Time.time > timeOfRightRumbleChange + durationOfCurrentRightRumbleImpulse)
        {
            currentRightMotorRumbleStrength = 0;
        }
        GamePad.SetVibration(myXInputGamepadIndex, currentLeftMotorRumbleStrength, currentRightMotorRumbleStrength);
    }

    /// <summary>
    /// The stored strengths and timers are left as they are, so CheckForRumbleShutoff sends them
    /// again on the next Update while the impulse is still running.
    /// </summary>
    public void ShutoffGamepadRumble()
    {
        if (inputDevice != EnumInputDevice.AI && inputDevice != EnumInputDevice.MOUSE_KEYBOARD)
        {
            GamePad.SetVibration(myXInputGamepadIndex, 0f, 0f);
            Debug.Log("关闭所有游戏手柄上所有的隆隆声！ ", this.gameObject);
            // Turns the left and right motors both to zero speed: To stop the vibration effect.
        }
    }

    /// <summary>
    /// A new impulse replaces any running one for both motors, whatever time it had left.
    /// </summary>
    public void NewRumbleImpulse(float leftMotorRumbleDuration, float leftMotorRumbleStrength, float rightMotorRumbleDuration, float rightMotorRumbleStrength)
    {
        if (inputDevice != EnumInputDevice.AI && inputDevice != EnumInputDevice.MOUSE_KEYBOARD)
        {
            timeOfLeftRumbleChange = Time.time;
            timeOfRightRumbleChange = Time.time;
            durationOfCurrentLeftRumbleImpulse = leftMotorRumbleDuration;
            durationOfCurrentRightRumbleImpulse = rightMotorRumbleDuration;
            currentLeftMotorRumbleStrength = leftMotorRumbleStrength;
            currentRightMotorRumbleStrength = rightMotorRumbleStrength;
            GamePad.SetVibration(myXInputGamepadIndex, leftMotorRumbleStrength, rightMotorRumbleStrength);
        }
    }

    public void ToggleBikeInputEnabled(bool controlEnabled)
    {
        inputCurrentlyEnabled = controlEnabled;
    }

    public bool GetIfBikeControlsEnabled()
    {
        return inputCurrentlyEnabled;
    }

    void OnApplicationQuit()
    {

        try
        {
            // Any exception from the XInput call is caught and logged so quitting still goes
            // ahead. This runs for every input device.
            GamePad.SetVibration(myXInputGamepadIndex, 0f, 0f);
        }
        catch
        {
            Debug.Log("YOUR XINPUT DLL IS FUCKED UP PROBABLY", this.gameObject);
        }
    }

    public float GetMostRecentHorizontalDirection()
    {
        return mostRecentHorizontalDirection;
    }
}
