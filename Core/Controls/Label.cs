/*
 * A text control that holds what drawing code needs: text, color, font, depth, origin, position
 * and visibility. It does nothing per frame or on input. The constructor puts it at the origin,
 * white, visible, at depth 0 with the chosen font, and leaves Text null until set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameBase;
using GameBase.Interfaces;
using ResourcesManager;
using Microsoft.Xna.Framework.Input;

namespace Core.Controls
{
    public class Label : ControlBase, IDrawableText, IPosition
    {
        #region Constructors
        public Label(FontType font = FontType.Standard)
        {
            Position = Vector2.Zero;
            Depth = 0;
            TextColor = Color.White;
            Font = font;
            IsVisible = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Both overrides are empty, so a changed property takes effect only when the drawing code
        /// reads it.
        /// </summary>
        public override void Update(GameTime gametime)
        {
            //no updates needed
        }

        public override void HandleInput(Keys[] keys)
        {
        }
        #endregion

        #region Properties
        public Color TextColor
        {
            get;
            set;
        }
        public float Depth
        {
            get;
            set;
        }
        public string Text
        {
            get;
            set;
        }
        public bool IsVisible
        {
            get;
            set;
        }
        public Vector2 Origin
        {
            get;
            set;
        }
        public FontType Font
        {
            get;
            set;
        }
        public Vector2 Position
        {
            get;
            set;
        }
        #endregion
    }
}
