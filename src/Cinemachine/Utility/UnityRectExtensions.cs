using UnityEngine;

namespace Cinemachine.Utility
{
public static class UnityRectExtensions
{
    /// <summary>Inflate the rectangle by the given amounts in the x and y directions</summary>
    /// <param name="r">The rect to inflate</param>
    /// <param name="delta">The amount of inflation in x and y</param>
    /// <returns>The inflated rect.  Original rectangle will still be centered on the inflated one</returns>
    public static Rect Inflated(this Rect r, Vector2 delta)
    {
        // Each side moves out by delta. (0,0,10,4) with (1,2) becomes (-1,-2,12,8), and a negative
        // delta shrinks it.
        return new Rect(r.xMin - delta.x, r.yMin - delta.y, 
                        r.width + delta.x * 2f, r.height + delta.y * 2f);
    }
}
}
