/*
 * A minimal stage that draws one textured sprite at the origin with Sprite2D defaults.
 */
using GameBase;
using GameBase.Interfaces;
using Core.Controls;
using ResourcesManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Core.Stages
{
    public class Test : StageBase
    {
        public Test()
        {
            Initialize();
        }

        public void Initialize()
        {
            Sprite2D image = new Sprite2D();
            image.Texture = LoadResources.Load<Texture2D>("immagine");

            Drawables.Add(image);
        }

        /// <summary>
        /// Adds no behavior, so the sprite is updated or drawn only as StageBase handles its
        /// Drawables.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
}
