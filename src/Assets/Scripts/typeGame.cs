// game modes, as in the mode dropdown
public enum typeGame
{
    PAINTER,
    CROC
}
