/*
 * A drawable, focusable image control that can swap between a normal and a selected texture as
 * focus changes, and raises its selected event when Enter is pressed while it has focus. The Move
 * methods shift Position by whole pixels, with Y growing downward as in XNA screen space, so
 * MoveUp subtracts from Y.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameBase;
using GameBase.Interfaces;

namespace Core.Controls
{
    public class Sprite2D : ControlBase, IDrawableItem, IPosition
    {
        #region Properties
        public Texture2D Texture
        {
            get;
            set;
        }
        public Texture2D NormalTexture
        {
            get;
            set;
        }
        public Texture2D SelectedTexture
        {
            get;
            set;
        }
        public float Depth
        {
            get;
            set;
        }
        public Vector2 Origin
        {
            get;
            set;
        }
        public Vector2 Scale
        {
            get;
            set;
        }
        public bool IsVisible
        {
            get;
            set;
        }
        public SpriteEffects Effect
        {
            get;
            set;
        }
        /// <summary>
        /// Fixed at construction; when true, Update owns Texture and overwrites any value assigned
        /// to it directly.
        /// </summary>
        private bool CanChange
        {
            get;
            set;
        }
        public bool HasTabStop
        {
            get;
            set;
        }
        public float Rotation
        {
            get;
            set;
        }
        public float Alpha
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

        #region Constructors
        /// <summary>
        /// Defaults are HasTabStop true, visible, at the origin, unscaled, depth 0.05 and Alpha
        /// 255; pass true to let Update drive Texture from focus.
        /// </summary>
        public Sprite2D(bool canChange = false)
        {
            HasTabStop = true;
            Position = Vector2.Zero;
            Depth = 0.05f;
            IsVisible = true;
            Origin = Vector2.Zero;
            Scale = Vector2.One;
            CanChange = canChange;
            Alpha = 255;

        }
        #endregion

        #region Methods
        public override void Update(GameTime gametime)
        {
            // This runs every frame, so NormalTexture and SelectedTexture should both be set
            // first; whichever one applies becomes the drawn Texture, even if it is null.
            if (CanChange)
            {
                if (!HasFocus)
                    Texture = NormalTexture;
                else
                    Texture = SelectedTexture;

            }

        }

        public override void HandleInput(Microsoft.Xna.Framework.Input.Keys[] keys)
        {
            // Only the focused control reacts; each Enter entry in the key array raises OnSelected
            // once, with a null argument.
            if (!HasFocus)
                return;

            if (keys != null)
            {
                foreach (Microsoft.Xna.Framework.Input.Keys key in keys)
                {
                    if (key == Microsoft.Xna.Framework.Input.Keys.Enter)
                    {
                        OnSelected(null);
                    }

                }
            }

        }
        public void MoveUp()
        {
            Position = new Vector2(Position.X, Position.Y - 1);
        }

        /// <summary>
        /// A positive count moves up the screen and a negative one moves down, e.g. MoveUp(-5) from
        /// Y 100 gives Y 105.
        /// </summary>
        public void MoveUp(int pixels)
        {
            Position = new Vector2(Position.X, Position.Y - pixels);
        }

        public void MoveDown()
        {
            Position = new Vector2(Position.X, Position.Y + 1);
        }

        public void MoveDown(int pixels)
        {
            Position = new Vector2(Position.X, Position.Y + pixels);
        }

        public void MoveRight()
        {
            Position = new Vector2(Position.X + 1, Position.Y);
        }

        public void MoveRight(int pixels)
        {
            Position = new Vector2(Position.X + pixels, Position.Y);
        }

        public void MoveLeft()
        {
            Position = new Vector2(Position.X - 1, Position.Y);
        }

        public void MoveLeft(int pixels)
        {
            Position = new Vector2(Position.X - pixels, Position.Y);
        }

        /// <summary>
        /// Only drops the reference held in Texture, so the sprite has nothing to draw;
        /// NormalTexture and SelectedTexture are kept.
        /// </summary>
        public void Dispose()
        {
            this.Texture = null;
        }
        #endregion
    }
}
