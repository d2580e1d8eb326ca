using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace GameBase.Interfaces
{
    /// <summary>
    /// Can be drawn by the stages in te game
    /// </summary>
    public interface IDrawableText : IPosition
    {
        /// <summary>
        /// Color of the text drawn
        /// </summary>
        Color TextColor { get; set; }

        /// <summary>
        /// String of text to draw
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Z-Depth of the text in the game
        /// </summary>
        float Depth { get; set; }

        /// <summary>
        /// If the text is to currently be drawn
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Origin to start drawing text at (needed for center text or cut off)
        /// </summary>
        Vector2 Origin { get; set; }

        /// <summary>
        /// Font of the text to be drawn
        /// </summary>
        FontType Font { get; set; }
    }

    /// <summary>
    /// Types of fonts that can be drawn
    /// </summary>
    public enum FontType
    {
        /// <summary>
        /// Verdana Font
        /// </summary>
        Verdana,

        /// <summary>
        /// Standard Font
        /// </summary>
        Standard,

        /// <summary>
        /// Big Courier Font
        /// </summary>
        CourierBig,

        /// <summary>
        /// Arial Font
        /// </summary>
        Arial
    }
}
