// painter round states (SetState 1..5)
public enum LState
{
    /// <summary>
    /// SetState maps 1..5 onto these in declaration order, so keep that order.
    /// </summary>
    START,
    COUNTDOWN,
    FIGHT,
    VOITING,
    FINISHED
}
