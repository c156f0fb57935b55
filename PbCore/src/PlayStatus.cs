namespace PbCore
{
    /// <summary>
    /// The state of a player: the timeline preview, the material and music players and the engine's preview all report through it.
    /// </summary>
    public enum PlayStatus
    {
        None,
        Initialize,
        Open,
        Play,
        Playing,
        PLAYING,
        Pause,
        PAUSE,
        PauseSelected,
        Stop,
        STOP,
        End,
        Forward,
        ForwardPlay,
        ForwardSlowPlay,
        BackwardPlay,
        BackwardSlowPlay,
        Status_Stop,
        Status_Playing,
        Status_Paused,
        PS_READY,
        PS_PLAY,
        PS_PAUSE,
        PS_STOP,
        PS_END,
        PS_FFRAP,
        PS_BWRAP,
        PS_FDSLOW,
        PS_BWSLOW,
    }
}
