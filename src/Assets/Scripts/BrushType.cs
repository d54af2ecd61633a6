// drawing tools
public enum BrushType
{
    /// <summary>
    /// Values follow declaration order, from Pen as 0 to Voiting as 7.
    /// </summary>
    Pen,
    Eraser,
    Fill,
    Box,
    Circle,
    Line,
    Bomb,
    Voiting
}
