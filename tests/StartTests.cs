/*
 * Checks the state the game starts in: the first stage is a LevelOne, the music track is logged at
 * volume 0, the back buffer is 1600 by 900, and sampled pixels show the expected scene colors.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using Core.Objects;
using Core.Stages;
using static Adventure.Tests.GameFixture;

namespace Adventure.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        [Fact]
        public void TheGameOpensOnLevelOneWithItsMusicPlaying()
        {
            Assert.IsType<LevelOne>(StartStage);
            Assert.Matches("Audio Play: .*ResourcesLibrary/Audio/Music/Dreamwalker.mp3 volume 0 playing", StartAudio);
            // The pixel coordinates below fit inside this 1600 by 900 size.
            Assert.Equal(1600, RunningGame.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(900, RunningGame.GraphicsDevice.PresentationParameters.BackBufferHeight);

            // The screen is read only after the stage is set and Frames(1) has run.
            Stage(StartStage);
            Frames(1);
            Color[] screen = Screen();
            Assert.Equal(new Color(40, 48, 72), Pixel(screen, 800, 100));      // backdrop
            Assert.Equal(new Color(200, 60, 60), Pixel(screen, 90, 500));      // hero
            Assert.Equal(new Color(90, 20, 20), Pixel(screen, 1030, 720));     // button, in the dark
            Assert.Equal(new Color(120, 80, 40), Pixel(screen, 1550, 540));    // door
            Assert.Equal(new Color(110, 110, 120), Pixel(screen, 1500, 100));  // building wall
        }
    }
}
