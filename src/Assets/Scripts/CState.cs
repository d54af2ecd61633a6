// croc round states (SetState 1..4)
public enum CState
{
    /// <summary>
    /// SetState numbers run one above these: 1 is START, 4 FINISHED.
    /// </summary>
    START,
    COUNTDOWN,
    ROUND,
    FINISHED
}
