/*
 * Tests the managers that surround the stages: exiting, the stage stack, music and effects, save,
 * load and new game, stage events, full screen, outlined text, keyboard delivery, sprite focus and
 * the test image. Every test class shares one game and its static managers, so tests that swap the
 * stage or an event handler restore it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using CoreLayer;
using Core.Controls;
using Core.Objects;
using Core.Stages;
using GameBase;
using static Adventure.Tests.GameFixture;

namespace Adventure.Tests
{
    [Collection("Game")]
    public class ManagersTests
    {
        /// <summary>
        /// A stage that asks the game to exit on every update.
        /// </summary>
        class ExitingStage : StageBase
        {
            public override void Update(GameTime gameTime)
            {
                ExitGame();
            }
        }

        /// <summary>
        /// A stage that counts the updates on which IsKeyPressed reports Space.
        /// </summary>
        class CountingStage : StageBase
        {
            public int SpacePresses;

            public override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                if (IsKeyPressed(Keys.Space))
                    SpacePresses++;
            }
        }

        [Fact]
        public void AStageThatCallsExitGameEndsTheRunningGame()
        {
            StageBase before = StagesManager.Stage;
            bool ended = false;
            EventHandler<ExitingEventArgs> exiting = (sender, e) => ended = true;
            RunningGame.Exiting += exiting;
            Stage(new ExitingStage());
            // RunOneFrame runs a single update, and in it the stage's ExitGame raises the game's
            // Exiting event.
            RunningGame.RunOneFrame();
            RunningGame.Exiting -= exiting;
            // The handler is removed and the previous stage restored before the assert, so later
            // tests keep a working stage even if this test fails.
            Stage(before);
            Assert.True(ended);
        }

        [Fact]
        public void NextPushesNextWithoutPushThisReplacesAndPreviousReturns()
        {
            var first = Stage(new Test());
            var second = new Test();
            var third = new Test();
            int below = StagesManager.Stages.Count;

            // Next pushes the raising stage beneath the new one.
            first.RaiseStageTransaction(first, new StageTransactionArgs(second, StageTransactionArgs.TransactionTo.Next));
            Assert.Same(second, StagesManager.Stage);
            Assert.Same(first, StagesManager.Stages.Peek());

            second.RaiseStageTransaction(second, new StageTransactionArgs(third, StageTransactionArgs.TransactionTo.NextWithoutPushThis));
            Assert.Same(third, StagesManager.Stage);
            // NextWithoutPushThis replaces the current stage without a push, so the stack holds
            // only first's push, one more than at the start.
            Assert.Equal(below + 1, StagesManager.Stages.Count);

            third.RaiseStageTransaction(third, new StageTransactionArgs(null, StageTransactionArgs.TransactionTo.Previous));
            Assert.Same(first, StagesManager.Stage);
            // Previous pops first back off the stack, and the count returns to where it began.
            Assert.Equal(below, StagesManager.Stages.Count);
        }

        [Fact]
        public void TheBackgroundMusicIsLoadedPausedAndPlaysOnlyWhileMusicIsOn()
        {
            TakeAudio();
            AudioManager.ChangeAudio("Dreamwalker.mp3", -2000);
            // ChangeAudio loads the track at the given volume and leaves it paused.
            Assert.Matches("volume -2000 paused\n$", TakeAudio().Replace("\r", ""));
            AudioManager.ChangeAudio("Psyco.mp3");
            // Switching tracks stops and disposes the old one, then prints three lines for the new
            // one.
            Assert.Matches("^Audio Stop: .*Dreamwalker.mp3 .*\nAudio Dispose: .*Dreamwalker.mp3 .*\n(.*Psyco.mp3.*\n){3}$", TakeAudio().Replace("\r", ""));

            Global.IsMusicOn = false;
            AudioManager.Play();
            Assert.Equal("", TakeAudio());
            Global.IsMusicOn = true;
            AudioManager.Play();
            AudioManager.Pause();
            AudioManager.Stop();
            Global.IsMusicOn = false;
            // -1000 is the volume a track gets when ChangeAudio is given none.
            Assert.Matches("^Audio Play: .*Psyco.mp3 volume -1000 playing\nAudio Pause: .*\nAudio Stop: .*Psyco.mp3 volume -1000 stopped\n$", TakeAudio().Replace("\r", ""));
        }

        [Fact]
        public void TracksAreLoadedOnceEffectsEachTimeAndAMissingSoundThrows()
        {
            AudioManager.PlayMusic("Psyco.mp3", 0, true);
            TakeAudio();
            AudioManager.PlayMusic("Psyco.mp3", 0, true);
            string again = TakeAudio();
            // A second PlayMusic for a track already loaded sets no volume, so no new Audio is
            // made. It still plays Psyco and pauses Dreamwalker.
            Assert.DoesNotContain("volume:", again);
            Assert.Matches("Audio Play: .*Psyco.mp3", again);
            Assert.Matches("Audio Pause: .*Dreamwalker.mp3", again);

            AudioManager.PlayFX("ButtonPress.wav");
            AudioManager.PlayFX("ButtonPress.wav");
            // Effects are not kept: each PlayFX sets the volume on a new ButtonPress sound.
            Assert.Equal(2, TakeAudio().Split('\n').Count(line => line.StartsWith("Audio volume: ") && line.Contains("Fx/ButtonPress.wav")));

            AudioManager.ChangeVolume("Psyco.mp3", -500);
            Assert.Matches("Audio volume: .*Psyco.mp3 volume -500", TakeAudio());
            // An unknown track name fails its lookup with KeyNotFoundException. A missing effect
            // throws a plain Exception that names the file.
            Assert.Throws<KeyNotFoundException>(() => AudioManager.ChangeVolume("Silence.mp3", 0));
            Exception missing = Assert.Throws<Exception>(() => AudioManager.PlayFX("Silence.wav"));
            Assert.EndsWith("Silence.wav not found!", missing.Message);
        }

        [Fact]
        public void ASavedLevelIsLoadedAfreshOverTheCurrentStage()
        {
            var saved = Stage(new LevelTwo());
            saved.SaveStage();
            var current = Stage(new LevelThree());
            current.LoadGame();
            Frames(1);
            Assert.IsType<LevelTwo>(StagesManager.Stage);
            // LoadGame builds a new LevelTwo rather than reusing the saved instance, and after one
            // update it sits over the stage that asked for it.
            Assert.NotSame(saved, StagesManager.Stage);
            Assert.Same(current, StagesManager.Stages.Peek());
        }

        [Fact]
        public void ANewGameStartsOverOnLevelOneOverTheCurrentStage()
        {
            var current = Stage(new LevelThree());
            current.NewGameStart();
            Frames(1);
            var level = Assert.IsType<LevelOne>(StagesManager.Stage);
            Assert.NotSame(StartStage, level);
            // NewGameStart likewise builds a new LevelOne with its hero back at (50, 400), above
            // the stage that asked for it.
            Assert.Equal(new Vector2(50, 400), level.Drawables.OfType<Hero>().Single().Position);
            Assert.Same(current, StagesManager.Stages.Peek());
        }

        [Fact]
        public void AStageEventsFirstHandlerIsRemovedByTheSameHandler()
        {
            var current = Stage(new LevelThree());
            int requests = 0;
            EventHandler counter = (sender, e) => requests++;
            // StagesManager's own handler is taken off, so the request reaches only the counter
            // and no stage switch happens.
            StageBase.NewGame -= StagesManager.StageBase_NewGame;
            StageBase.NewGame += counter;
            current.NewGameStart();
            StageBase.NewGame -= counter;
            StageBase.NewGame += StagesManager.StageBase_NewGame;
            Assert.Equal(1, requests);
            // Raising NewGame alone does not stop the stage; stopping it is left to the handlers.
            Assert.False(current.IsStopped);
        }

        [Fact]
        public void ToggleFullScreenSwitchesTheWindowAndBack()
        {
            // GraphicsDeviceManager registers itself as the IGraphicsDeviceManager service, so it
            // can be found there.
            var graphics = (GraphicsDeviceManager)RunningGame.Services.GetService(typeof(IGraphicsDeviceManager));
            GraphicsManager.ToggleFullScreen();
            Assert.True(graphics.IsFullScreen);
            Assert.True(RunningGame.GraphicsDevice.PresentationParameters.IsFullScreen);
            GraphicsManager.ToggleFullScreen();
            Assert.False(RunningGame.GraphicsDevice.PresentationParameters.IsFullScreen);
        }

        [Fact]
        public void ASingleTextIsDrawnWithItsOutline()
        {
            // The batch that GraphicsManager draws with is read from its non-public
            // CurrentSpriteBatch property.
            var batch = (SpriteBatch)typeof(GraphicsManager).GetProperty("CurrentSpriteBatch", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var label = new Label { Text = "Hello", Position = new Vector2(100, 100) };
            Color[] screen = Screen(() =>
            {
                // Clearing to blue, unlike the game's black clear, means any black pixel must come
                // from the outline.
                RunningGame.GraphicsDevice.Clear(Color.CornflowerBlue);
                batch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
                GraphicsManager.Draw(label);
                batch.End();
            });
            Color[] text = Region(screen, 90, 90, 80, 40);
            Assert.Contains(Color.White, text);
            Assert.Contains(Color.Black, text);
        }

        [Fact]
        public void OnlyACurrentStageWithTheKeyboardGetsKeysAndEachPressCountsOnce()
        {
            var stage = Stage(new CountingStage());
            stage.StopKeyboard();
            Press(2, Keys.Space);
            // With the keyboard stopped, two held frames of Space count nothing.
            Assert.Equal(0, stage.SpacePresses);

            stage.PlayKeyboard();
            Press(3, Keys.Space);
            // Three frames of held Space count once, because only the change to pressed counts.
            // The release frame in Press lets the next Press count again.
            Assert.Equal(1, stage.SpacePresses);
            Press(1, Keys.Space);
            Assert.Equal(2, stage.SpacePresses);
        }

        [Fact]
        public void ASprite2DShowsItsFocusAndEnterOrSelectionRaisesSelected()
        {
            var sprite = new Sprite2D(true)
            {
                NormalTexture = new Texture2D(RunningGame.GraphicsDevice, 1, 1),
                SelectedTexture = new Texture2D(RunningGame.GraphicsDevice, 1, 1)
            };
            int selected = 0;
            sprite.Selected += (sender, e) => selected++;

            sprite.Update(new GameTime());
            Assert.Same(sprite.NormalTexture, sprite.Texture);
            sprite.HandleInput(new[] { Keys.Enter });
            // Without focus the sprite shows NormalTexture and ignores Enter.
            Assert.Equal(0, selected);

            sprite.HasFocus = true;
            sprite.Update(new GameTime());
            Assert.Same(sprite.SelectedTexture, sprite.Texture);
            sprite.HandleInput(new[] { Keys.Enter });
            // With focus, Update switches it to SelectedTexture and Enter raises Selected.
            Assert.Equal(1, selected);

            sprite.IsSelected = true;
            Assert.Equal(2, selected);
        }

        [Fact]
        public void TheTestStageShowsItsImage()
        {
            Stage(new Test());
            Color[] screen = Screen();
            // The Test stage's image covers (200, 150), while (600, 450) keeps the black clear.
            Assert.Equal(new Color(60, 180, 180), Pixel(screen, 200, 150));
            Assert.Equal(Color.Black, Pixel(screen, 600, 450));
        }
    }
}
