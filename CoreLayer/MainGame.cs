using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameBase.Interfaces;
using ResourcesManager;
using Core.Stages;

namespace CoreLayer
{
    /// <summary>
    /// Sets the managers up and hands every frame to the current stage.
    /// </summary>
    public class MainGame : Game
    {
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

        public MainGame()
        {
            // The levels are laid out for 1600x900.
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1600;
            graphics.PreferredBackBufferHeight = 900;
            Content.RootDirectory = "ResourcesLibrary";
            GameManager.GameInstance = this;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            GraphicsManager.Initialize(spriteBatch, graphics);
            LoadResources.Content = Content;
            GraphicsManager.Verdana = LoadResources.Load<SpriteFont>("Verdana");

            // StagesManager subscribes the stage events when it is first touched, and LevelOne
            // already plays its music while it is built.
            StagesManager.Initialize();
            StagesManager.Stage = new LevelOne();
        }

        protected override void Update(GameTime gameTime)
        {
            InputManager.SendInput(Keyboard.GetState().GetPressedKeys());
            GameManager.Update(gameTime);
            StagesManager.UpdateStage(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // Depth 1 is the backdrop and 0 the text.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
            if (StagesManager.Stage is IDrawableItem)
                GraphicsManager.Draw(StagesManager.Stage as IDrawableItem);
            GraphicsManager.Draw(StagesManager.Stage.Drawables);
            GraphicsManager.Draw(StagesManager.Stage.DrawablesText);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
