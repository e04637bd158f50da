// A stand-in for the XInput gamepad library: the host sets what each pad reports.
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
        public ButtonState A;
        public ButtonState X;
    }

    public struct GamePadThumbSticks
    {
        public StickValue Left;

        public struct StickValue
        {
            public float X;
            public float Y;
        }
    }

    public struct GamePadState
    {
        public bool IsConnected;
        public GamePadButtons Buttons;
        public GamePadThumbSticks ThumbSticks;
    }

    public static class GamePad
    {
        // One state a pad, set by the host: disconnected, centred and released until it changes them.
        public static GamePadState[] Pads = new GamePadState[4];

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return Pads[(int)playerIndex];
        }
    }
}
