// Stand-in for HydraCommon's Rect extension methods (the corner getters src/Hydra uses).
using UnityEngine;

namespace Hydra.HydraCommon.Extensions
{
    /// <summary>Corners of a Rect in GUI space, where y grows downward (top is y, bottom is y + height).</summary>
    public static class RectExtensions
    {
        public static Vector2 GetTopLeft(this Rect rect)
        {
            return new Vector2(rect.x, rect.y);
        }

        public static Vector2 GetTopRight(this Rect rect)
        {
            return new Vector2(rect.x + rect.width, rect.y);
        }

        public static Vector2 GetBottomLeft(this Rect rect)
        {
            return new Vector2(rect.x, rect.y + rect.height);
        }

        public static Vector2 GetBottomRight(this Rect rect)
        {
            return new Vector2(rect.x + rect.width, rect.y + rect.height);
        }
    }
}
