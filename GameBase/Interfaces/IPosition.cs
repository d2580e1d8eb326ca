using Microsoft.Xna.Framework;

namespace GameBase.Interfaces
{
    /// <summary>
    /// Is a point in space that can be manipulated
    /// </summary>
    public interface IPosition
    {
        /// <summary>
        /// Position x/y in 2d space
        /// </summary>
        Vector2 Position { get; set; }
    }
}
