using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using CoreLayer;
using GameBase;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Adventure.Tests
{
    /// <summary>
    /// Starts the game once, as Main does, and drives its frames: Update goes through the game's
    /// own Update with a chosen elapsed time, keys are held in MonoGame's keyboard list, and what
    /// the audio stand-in prints is collected.
    /// </summary>
    public class GameFixture
    {
        public static MainGame RunningGame;
        public static StageBase StartStage;
        public static string StartAudio;
        static readonly StringWriter audio = new StringWriter();
        static TimeSpan total;

        public GameFixture()
        {
            if (RunningGame != null)
                return;
            Console.SetOut(audio);
            RunningGame = new MainGame();
            RunningGame.RunOneFrame();
            StartStage = StagesManager.Stage;
            StartAudio = TakeAudio();
        }

        public static T Stage<T>(T stage) where T : StageBase
        {
            StagesManager.Stage = stage;
            return stage;
        }

        public static void Hold(params Keys[] keys)
        {
            var held = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            held.Clear();
            held.AddRange(keys);
        }

        public static void Frames(int count, int milliseconds = 100)
        {
            MethodInfo update = typeof(MainGame).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < count; i++)
            {
                total += TimeSpan.FromMilliseconds(milliseconds);
                update.Invoke(RunningGame, new object[] { new GameTime(total, TimeSpan.FromMilliseconds(milliseconds)) });
            }
        }

        /// <summary>
        /// Holds the keys for the given frames, then lets them go for one frame.
        /// </summary>
        public static void Press(int count, params Keys[] keys)
        {
            Hold(keys);
            Frames(count);
            Hold();
            Frames(1);
        }

        public static string TakeAudio()
        {
            string text = audio.ToString();
            audio.GetStringBuilder().Clear();
            return text;
        }

        /// <summary>
        /// Draws a frame, with the game's own Draw unless another is given, into a 1600x900 target
        /// and returns its pixels.
        /// </summary>
        public static Color[] Screen(Action draw = null)
        {
            GraphicsDevice device = RunningGame.GraphicsDevice;
            using (var target = new RenderTarget2D(device, 1600, 900))
            {
                device.SetRenderTarget(target);
                if (draw == null)
                    typeof(MainGame).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(RunningGame, new object[] { new GameTime() });
                else
                    draw();
                device.SetRenderTarget(null);
                var pixels = new Color[1600 * 900];
                target.GetData(pixels);
                return pixels;
            }
        }

        public static Color Pixel(Color[] screen, int x, int y)
        {
            return screen[y * 1600 + x];
        }

        public static Color[] Region(Color[] screen, int x, int y, int width, int height)
        {
            return Enumerable.Range(y, height).SelectMany(row => Enumerable.Range(x, width).Select(column => Pixel(screen, column, row))).ToArray();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }

    [Xunit.CollectionDefinition("Game")]
    public class GameCollection : Xunit.ICollectionFixture<GameFixture>
    {
    }
}
