using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameBase.Interfaces
{
    /// <summary>
    /// Can be drawn by the stages in the a game system
    /// </summary>
    public interface IDrawableItem : IPosition
    {

        /// <summary>
        /// Texture to draw
        /// </summary>
        Texture2D Texture { get; set; }

        /// <summary>
        /// Z-Depth of the drawn texture in game
        /// </summary>
        float Depth { get; set; }

        /// <summary>
        /// Origin of the texture translation
        /// </summary>
        Vector2 Origin { get; set; }

        /// <summary>
        /// Scale of the texture to be drawn
        /// </summary>
        Vector2 Scale { get; set; }

        /// <summary>
        /// Special effect to draw texture in
        /// </summary>
        SpriteEffects Effect { get; set; }

        /// <summary>
        /// Rotation to draw texture at
        /// </summary>
        float Rotation { get; set; }

        /// <summary>
        /// Alpha opacity to draw texture at
        /// </summary>
        float Alpha { get; set; }

        /// <summary>
        /// If texture is visible
        /// </summary>
        bool IsVisible { get; set; }
    }
}
