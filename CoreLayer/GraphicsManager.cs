/*
 * Draws sprites, sprite-sheet frames and outlined text with the SpriteBatch and
 * GraphicsDeviceManager given to Initialize, which must run before any Draw. The Draw methods
 * never call Begin or End, so callers have to wrap them in one batch. A sprite sheet is cut into a
 * grid of equal cells: cell size is the texture size divided by the frame counts, and the frame
 * index times that size gives the source position. Text gets a dark outline: eight black copies
 * are drawn around the position, then the coloured text on top. Items that are hidden, or that
 * have no texture or no text, are skipped.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using GameBase.Interfaces;
using ResourcesManager;

namespace CoreLayer
{
    public static class GraphicsManager
    {
        /// <summary>
        /// Assigned by Initialize and used only by ToggleFullScreen.
        /// </summary>
        private static GraphicsDeviceManager CurrentGraphics { get; set; }
        /// <summary>
        /// Assigned by Initialize; every Draw goes through it.
        /// </summary>
        private static SpriteBatch CurrentSpriteBatch { get; set; }

        /// <summary>
        /// Starts false and flips on each ToggleFullScreen call; it does not read the device state.
        /// </summary>
        private static bool isFullScreen;

        /// <summary>
        /// The only font used for text, so it must be assigned before any text is drawn.
        /// </summary>
        public static SpriteFont Verdana { get; set; }

        //System utilities
        public static void Initialize(SpriteBatch spriteBatch,
            GraphicsDeviceManager graphics)
        {
            CurrentSpriteBatch = spriteBatch;
            CurrentGraphics = graphics;
        }

        /// <summary>
        /// A null source rectangle draws the whole texture, and a White tint leaves its colours
        /// unchanged.
        /// </summary>
        public static void Draw(IDrawableItem drawable)
        {
            if (drawable.IsVisible && drawable.Texture != null)
                CurrentSpriteBatch.Draw(drawable.Texture, drawable.Position, null,
                     Color.White, drawable.Rotation, drawable.Origin, drawable.Scale,
                     drawable.Effect, drawable.Depth);
        }

        /// <summary>
        /// Each item is tested for ISpritesheet, so a mixed list can contain both cut frames and
        /// whole textures.
        /// </summary>
        public static void Draw(List<IDrawableItem> drawables)
        {
            for (int a = 0; a < drawables.Count; a++)
                if (drawables[a].IsVisible && drawables[a].Texture != null)
                {
                    // Example: a 256x128 texture with FrameNumber (4,2) has 64x64 cells, so
                    // ActualFrame (2,1) reads from (128,64). Integer division drops leftover
                    // pixels, and a zero frame count throws DivideByZeroException.
                    if (drawables[a] is ISpritesheet)
                        CurrentSpriteBatch.Draw(drawables[a].Texture, drawables[a].Position,
                            new Rectangle((drawables[a] as ISpritesheet).ActualFrame.X *
                                (drawables[a].Texture.Width / (drawables[a] as ISpritesheet).FrameNumber.X),
                                (drawables[a] as ISpritesheet).ActualFrame.Y *
                                (drawables[a].Texture.Height / (drawables[a] as ISpritesheet).FrameNumber.Y),
                                drawables[a].Texture.Width / (drawables[a] as ISpritesheet).FrameNumber.X,
                                drawables[a].Texture.Height / (drawables[a] as ISpritesheet).FrameNumber.Y),
                                Color.White, drawables[a].Rotation, drawables[a].Origin, drawables[a].Scale,
                                drawables[a].Effect, drawables[a].Depth);
                    else
                        CurrentSpriteBatch.Draw(drawables[a].Texture, drawables[a].Position, null,
                            Color.White, drawables[a].Rotation, drawables[a].Origin, drawables[a].Scale,
                            drawables[a].Effect, drawables[a].Depth);
                }
        }

        /// <summary>
        /// Uses the same cell arithmetic as the list overload, applied to a single sheet.
        /// </summary>
        public static void Draw(ISpritesheet spriteSheet)
        {
            if (spriteSheet.IsVisible && spriteSheet.Texture != null)
                CurrentSpriteBatch.Draw(spriteSheet.Texture, spriteSheet.Position, new Rectangle(
                    spriteSheet.ActualFrame.X * (spriteSheet.Texture.Width / spriteSheet.FrameNumber.X),
                    spriteSheet.ActualFrame.Y * (spriteSheet.Texture.Height / spriteSheet.FrameNumber.Y),
                    spriteSheet.Texture.Width / spriteSheet.FrameNumber.X,
                    spriteSheet.Texture.Height / spriteSheet.FrameNumber.Y),
                    Color.White, spriteSheet.Rotation, spriteSheet.Origin, spriteSheet.Scale,
             spriteSheet.Effect, spriteSheet.Depth);
        }

        public static void Draw(IDrawableText drawableText)
        {
            if (drawableText.IsVisible)
                if (!string.IsNullOrEmpty(drawableText.Text))
                {
                    // Wrapped in a one-item list so the outline drawing exists in only one place.
                    Draw(new List<IDrawableText> { drawableText });
                }
        }

        public static void Draw(List<IDrawableText> drawablesText)
        {
            SpriteFont font;
            foreach (var iDText in drawablesText)
                if (iDText.IsVisible)
                    if (!string.IsNullOrEmpty(iDText.Text))
                    {
                        // Both branches pick Verdana, so the font type has no effect on the
                        // output.
                        if (iDText.Font == FontType.Arial)
                            font = Verdana;
                        else
                            font = Verdana;

                        // Four opaque black copies shifted 3 pixels left, right, down and up form
                        // the outline; their depths matter only if the batch sorts by depth.
                        CurrentSpriteBatch.DrawString(font, iDText.Text,
                            new Vector2(iDText.Position.X + 3f, iDText.Position.Y),
                            Color.Black,0, iDText.Origin,1f,SpriteEffects.None,0.04f);
                        CurrentSpriteBatch.DrawString(font, iDText.Text,
                            new Vector2(iDText.Position.X - 3f, iDText.Position.Y),
                            Color.Black,0, iDText.Origin,1f,SpriteEffects.None,0.03f);
                        CurrentSpriteBatch.DrawString(font, iDText.Text,
                            new Vector2(iDText.Position.X , iDText.Position.Y + 3f),
                            Color.Black,0, iDText.Origin,1f,SpriteEffects.None,0.02f);
                        CurrentSpriteBatch.DrawString(font, iDText.Text,
                            new Vector2(iDText.Position.X, iDText.Position.Y-3f),
                            Color.Black,0, iDText.Origin,1f,SpriteEffects.None,0.01f);
                        // Four black copies at alpha 155 of 255, shifted 2 pixels on the
                        // diagonals, fill the outline corners.
                        CurrentSpriteBatch.DrawString(font, iDText.Text,
                            new Vector2(iDText.Position.X - 2f, iDText.Position.Y - 2f),
                            new Color(0, 0, 0, 155), 0, iDText.Origin, 1f, SpriteEffects.None, 0.01f);
                        CurrentSpriteBatch.DrawString(font, iDText.Text,
                            new Vector2(iDText.Position.X - 2f, iDText.Position.Y + 2f),
                            new Color(0,0,0,155),0, iDText.Origin,1f,SpriteEffects.None,0.01f);
                        CurrentSpriteBatch.DrawString(font, iDText.Text,
                            new Vector2(iDText.Position.X +2f, iDText.Position.Y - 2f),
                            new Color(0, 0, 0, 155), 0, iDText.Origin, 1f, SpriteEffects.None, 0.01f);
                        CurrentSpriteBatch.DrawString(font, iDText.Text,
                            new Vector2(iDText.Position.X + 2f, iDText.Position.Y + 2f),
                            new Color(0, 0, 0, 155), 0, iDText.Origin, 1f, SpriteEffects.None, 0.01f);
                        // The text itself goes at the exact position with full alpha and depth 0,
                        // so any alpha in TextColor is ignored.
                        CurrentSpriteBatch.DrawString(font, iDText.Text,
                            iDText.Position,
                            new Color(iDText.TextColor.R,iDText.TextColor.G,iDText.TextColor.B,(byte)255), 0, iDText.Origin, 1f, SpriteEffects.None,
                            0f);
                    }
        }

        public static void ToggleFullScreen()
        {
            // The flag flips after the device call and does not check whether the toggle took
            // effect.
            CurrentGraphics.ToggleFullScreen();
            if (isFullScreen)
                isFullScreen = false;
            else
                isFullScreen = true;
        }
    }
}
