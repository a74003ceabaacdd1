// Stand-in for XInputDotNet (XInputDotNetPure, Speps): the XInput pads, fed by the host; a pad is disconnected until the host connects it.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace XInputDotNetPure
{
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }

    public enum ButtonState
    {
        Released,
        Pressed
    }

    public struct GamePadButtons
    {
        internal ButtonState start, back, rightShoulder, a, b, x, y;

        public ButtonState Start { get { return start; } }
        public ButtonState Back { get { return back; } }
        public ButtonState RightShoulder { get { return rightShoulder; } }
        public ButtonState A { get { return a; } }
        public ButtonState B { get { return b; } }
        public ButtonState X { get { return x; } }
        public ButtonState Y { get { return y; } }
    }

    public struct GamePadDPad
    {
        internal ButtonState up, left, right;

        public ButtonState Up { get { return up; } }
        public ButtonState Left { get { return left; } }
        public ButtonState Right { get { return right; } }
    }

    public struct GamePadThumbSticks
    {
        public struct StickValue
        {
            internal Vector2 value;

            public float X { get { return value.x; } }
            public float Y { get { return value.y; } }
        }

        internal StickValue left, right;

        public StickValue Left { get { return left; } }
        public StickValue Right { get { return right; } }
    }

    public struct GamePadTriggers
    {
        internal float left, right;

        public float Left { get { return left; } }
        public float Right { get { return right; } }
    }

    public struct GamePadState
    {
        internal bool isConnected;
        internal GamePadButtons buttons;
        internal GamePadDPad dPad;
        internal GamePadThumbSticks thumbSticks;
        internal GamePadTriggers triggers;

        public bool IsConnected { get { return isConnected; } }
        public GamePadButtons Buttons { get { return buttons; } }
        public GamePadDPad DPad { get { return dPad; } }
        public GamePadThumbSticks ThumbSticks { get { return thumbSticks; } }
        public GamePadTriggers Triggers { get { return triggers; } }
    }

    public static class GamePad
    {
        // What the host fed into one pad.
        class Pad
        {
            public bool connected;
            public readonly HashSet<string> pressed = new HashSet<string>();
            public float leftTrigger, rightTrigger;
            public Vector2 leftStick, rightStick;
        }

        static readonly string[] buttonNames =
        {
            "A", "B", "X", "Y", "Start", "Back", "LeftShoulder", "RightShoulder",
            "DPadUp", "DPadDown", "DPadLeft", "DPadRight"
        };

        static Pad[] pads = NewPads();

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            Pad pad = pads[(int)playerIndex];
            GamePadState state = new GamePadState();
            if (!pad.connected)
                return state;
            state.isConnected = true;
            // LeftShoulder and DPadDown can be pressed through HostSetButton, but this state has
            // no field for them, unlike XInputDotNet, whose Buttons and DPad also report
            // LeftShoulder and Down.
            state.buttons.a = Button(pad, "A");
            state.buttons.b = Button(pad, "B");
            state.buttons.x = Button(pad, "X");
            state.buttons.y = Button(pad, "Y");
            state.buttons.start = Button(pad, "Start");
            state.buttons.back = Button(pad, "Back");
            state.buttons.rightShoulder = Button(pad, "RightShoulder");
            state.dPad.up = Button(pad, "DPadUp");
            state.dPad.left = Button(pad, "DPadLeft");
            state.dPad.right = Button(pad, "DPadRight");
            // The sticks come back exactly as the host fed them, with no dead zone applied, unlike
            // XInputDotNet's GetState(PlayerIndex), which applies one.
            state.thumbSticks.left.value = pad.leftStick;
            state.thumbSticks.right.value = pad.rightStick;
            state.triggers.left = pad.leftTrigger;
            state.triggers.right = pad.rightTrigger;
            return state;
        }

        /// <summary>
        /// Does nothing in this stub, unlike XInputDotNet, which drives the pad's motors.
        /// </summary>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
        }

        // ---- host side (not XInputDotNet API): the example and the tests feed the pads here ----

        public static void HostConnect(PlayerIndex playerIndex, bool connected)
        {
            Pad pad = pads[(int)playerIndex];
            pad.connected = connected;
            if (!connected)
            {
                pad.pressed.Clear();
                pad.leftTrigger = pad.rightTrigger = 0f;
                pad.leftStick = pad.rightStick = Vector2.zero;
            }
        }

        // buttonName: A B X Y Start Back LeftShoulder RightShoulder DPadUp DPadDown DPadLeft DPadRight.
        public static void HostSetButton(PlayerIndex playerIndex, string buttonName, bool pressed)
        {
            if (Array.IndexOf(buttonNames, buttonName) < 0)
                throw new ArgumentException("no such pad button: " + buttonName);
            if (pressed)
                pads[(int)playerIndex].pressed.Add(buttonName);
            else
                pads[(int)playerIndex].pressed.Remove(buttonName);
        }

        public static void HostSetTriggers(PlayerIndex playerIndex, float left, float right)
        {
            pads[(int)playerIndex].leftTrigger = left;
            pads[(int)playerIndex].rightTrigger = right;
        }

        public static void HostSetSticks(PlayerIndex playerIndex, Vector2 left, Vector2 right)
        {
            pads[(int)playerIndex].leftStick = left;
            pads[(int)playerIndex].rightStick = right;
        }

        static ButtonState Button(Pad pad, string name)
        {
            return pad.pressed.Contains(name) ? ButtonState.Pressed : ButtonState.Released;
        }

        static Pad[] NewPads()
        {
            return new Pad[] { new Pad(), new Pad(), new Pad(), new Pad() };
        }

        [ModuleInitializer]
        internal static void RegisterReset()
        {
            Engine.ResetHooks.Add(() => pads = NewPads());
        }
    }
}
