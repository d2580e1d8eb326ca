/*
 * A player-controlled character drawn from a horizontal sprite sheet. NextFrame steps through
 * FrameNumber.X columns, ColliderArea gives a thin strip at the feet for blocking tests, and the
 * Move methods shift Position while recording facing. The caller drives it: it tests ColliderArea,
 * calls a Move method and advances frames, and Update then mirrors the sprite to match facing and
 * carries any dragged item beside the body. Texture must be set before ColliderArea, MoveDown or
 * Update, since each reads its size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameBase.Interfaces;
using GameBase;
using ResourcesManager;

namespace Core.Objects
{
    public class Hero : ISpritesheet, IDrawableItem, IPosition, IUpdatable
    {
        #region Properties
        public Rectangle Area
        {
            get;
            set;
        }
        /// <summary>
        /// Size of the frame grid as columns and rows; the constructor sets 4 by 1, and a caller
        /// changes it for a sheet with another column count.
        /// </summary>
        public Point FrameNumber
        {
            get;
            set;
        }
        public Point ActualFrame
        {
            get;
            set;
        }
        public Texture2D Texture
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
        public SpriteEffects Effect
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

        /// <summary>
        /// isFirstStep and walkDelay are public so the stage's movement loop can read and reset
        /// them; walkDelay adds up the milliseconds since the last frame advance.
        /// </summary>
        public bool isFirstStep;
        public int walkDelay;
        private bool isLookingRight;
        private Vector2 lastPosition;
        public WatchingDirection WatchingDirectionUpOrDown
        {
            get;
            private set;
        }
        public WatchingDirection WatchingDirectionRightOrLeft
        {
            get;
            private set;
        }
        public bool IsVisible
        {
            get;
            set;
        }
        public Vector2 Position
        {
            get;
            set;
        }
        public bool HasFocus
        {
            get;
            set;
        }
        public Item DraggingItem
        {
            get;
            set;
        }
        public string MusicName
        {
            get;
            set;
        }
        #endregion

        #region Constructors
        public Hero()
        {
            Scale = new Vector2(0.9f);
            IsVisible = true;
            isFirstStep = false;
            walkDelay = 0;
            isLookingRight = true;
            HasFocus = false;
            FrameNumber = new Point(4, 1);
            lastPosition = Position;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Steps one column right and wraps to Point.Zero once X reaches the column count, so with
        /// 4 columns the sequence is 0, 1, 2, 3, 0; the wrap also resets Y.
        /// </summary>
        public void NextFrame()
        {
            ActualFrame = new Point(ActualFrame.X + 1, ActualFrame.Y);

            if (ActualFrame.X >= FrameNumber.X)
            {
                ActualFrame = Point.Zero;
            }
        }

        /// <summary>
        /// Frame width is the sheet width over the column count, and the strip covers the bottom
        /// fifteenth of the texture, inset by 10 pixels. Example: a 400x300 sheet with 4 columns at
        /// (50,400) gives X 60, Y 400+280 = 680, width 90 and height 10.
        /// </summary>
        public Rectangle ColliderArea()
        {
            return new Rectangle((int)Position.X + 10,
                                 (int)Position.Y + (Texture.Height * 14) / 15,
                                 Texture.Width / FrameNumber.X - 10,
                                 Texture.Height / 15 - 10);
        }

        public void MoveUp()
        {
            // The bound is tested on the position before the step, so from Y 160 a 20-pixel step
            // still lands at 140; facing changes even when the hero does not move.
            if (Position.Y >= 160)
                Position = new Vector2(Position.X, Position.Y - 1);
            WatchingDirectionUpOrDown = WatchingDirection.Up;
        }

        public void MoveUp(int pixels)
        {
            if (Position.Y >= 160)
                Position = new Vector2(Position.X, Position.Y - pixels);
            WatchingDirectionUpOrDown = WatchingDirection.Up;
        }

        public void MoveDown()
        {
            // Moves only while the bottom edge of the texture, Position.Y plus its full height, is
            // above 880.
            if (Position.Y + Texture.Height < 880)
                Position = new Vector2(Position.X, Position.Y + 1);
            WatchingDirectionUpOrDown = WatchingDirection.Down;
        }

        public void MoveDown(int pixels)
        {
            if (Position.Y + Texture.Height < 880)
                Position = new Vector2(Position.X, Position.Y + pixels);
            WatchingDirectionUpOrDown = WatchingDirection.Down;
        }

        public void MoveRight()
        {
            // No right-hand bound here; MoveRight(0) only turns the hero to face right.
            Position = new Vector2(Position.X + 1, Position.Y);
            isLookingRight = true;
            WatchingDirectionRightOrLeft = WatchingDirection.Right;
        }

        public void MoveRight(int pixels)
        {
            Position = new Vector2(Position.X + pixels, Position.Y);
            isLookingRight = true;
            WatchingDirectionRightOrLeft = WatchingDirection.Right;
        }

        public void MoveLeft()
        {
            // Same pre-step test as MoveUp, on X against 50.
            if (Position.X >= 50)
                Position = new Vector2(Position.X - 1, Position.Y);
            isLookingRight = false;
            WatchingDirectionRightOrLeft = WatchingDirection.Left;
        }

        public void MoveLeft(int pixels)
        {
            if (Position.X >= 50)
                Position = new Vector2(Position.X - pixels, Position.Y);
            isLookingRight = false;
            WatchingDirectionRightOrLeft = WatchingDirection.Left;
        }
        public void TossItem()
        {

            // Drops the item 20 pixels right of where it was carried, unflipped and active at once
            // with no delay, then clears DraggingItem; an item that cannot be tossed stays held.
            if (DraggingItem != null && DraggingItem.CanBeTossed)
            {
                DraggingItem.Sprite.Position = new Vector2(DraggingItem.Sprite.Position.X + 20, DraggingItem.Sprite.Position.Y);
                DraggingItem.Sprite.Effect = SpriteEffects.None;
                DraggingItem.IsActive = true;
                DraggingItem.DelayToActivate = 0;
                DraggingItem = null;
            }
        }




        public void Update(GameTime gameTime)
        {
            if (isLookingRight)
            {
                Effect = SpriteEffects.None;
            }
            else
            {
                Effect = SpriteEffects.FlipHorizontally;

            }

            // The anchor is the frame's center line, the sheet width over twice the column count,
            // with the item 20 pixels beyond it on the facing side and 100 below the top. Example:
            // a 400-wide 4-column sheet gives X+70 facing right, and X+50-(20+30) = X for a
            // 30-wide item facing left.
            if (DraggingItem != null)
            {
                if (isLookingRight)
                {
                    DraggingItem.Sprite.Position = new Vector2(Position.X + Texture.Width / (FrameNumber.X * 2) + 20, Position.Y + 100);
                    DraggingItem.Sprite.Effect = SpriteEffects.FlipHorizontally;
                }
                else
                {
                    DraggingItem.Sprite.Position = new Vector2(
                        Position.X + (Texture.Width / (FrameNumber.X * 2)) - (20 + DraggingItem.Sprite.Texture.Width),
                        Position.Y + 100);

                    DraggingItem.Sprite.Effect = SpriteEffects.None;

                }
            }




        }
        #endregion
    }
}
