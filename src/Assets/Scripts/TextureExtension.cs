/*
 * Repaints the 4-connected area of one exact colour around a start pixel, walking pixels from an
 * explicit stack so large areas need no recursion.
 */
using System.Collections.Generic;
using UnityEngine;

public static class TextureExtension
{
    // fill the area of one colour around (x, y), stopping at other colours
    public static void FloodFillArea(this Texture2D texture, int x, int y, Color fill)
    {
        int w = texture.width;
        int h = texture.height;
        if (x < 0 || y < 0 || x >= w || y >= h)
        {
            return;
        }
        Color target = texture.GetPixel(x, y);
        // If the fill equalled the target, painted pixels would still match and be pushed again
        // forever.
        if (target == fill)
        {
            return;
        }
        Stack<Vector2> open = new Stack<Vector2>();
        open.Push(new Vector2(x, y));
        while (open.Count > 0)
        {
            Vector2 p = open.Pop();
            int px = (int)p.x;
            int py = (int)p.y;
            // Out-of-range points and pixels already painted, which no longer match target, are
            // dropped here, so each pixel is painted once.
            if (px < 0 || py < 0 || px >= w || py >= h || texture.GetPixel(px, py) != target)
            {
                continue;
            }
            texture.SetPixel(px, py, fill);
            open.Push(new Vector2(px + 1, py));
            open.Push(new Vector2(px - 1, py));
            open.Push(new Vector2(px, py + 1));
            open.Push(new Vector2(px, py - 1));
        }
    }
}
