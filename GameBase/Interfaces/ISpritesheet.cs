using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameBase.Interfaces
{
    /// <summary>
    /// A spritesheet that can be drawn to the screen
    /// </summary>
    public interface ISpritesheet : IDrawableItem, IPosition
    {
        /// <summary>
        /// Area of the texture (src area)
        /// </summary>
        Rectangle Area { get; set; }
        
        /// <summary>
        /// Total frame number of the texture sheet
        /// </summary>
        Point FrameNumber { get; set; }

        /// <summary>
        /// Frame number of the texture currently
        /// </summary>
        Point ActualFrame { get; set; }
    }
}
