/*
 * Drives LevelFour on the shared running game: which of the two heroes is drawn in front, the
 * ravine stopping a walk right, and Tab passing focus while swapping which hero's track can be
 * heard.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Xunit;
using CoreLayer;
using Core.Objects;
using Core.Stages;
using static Adventure.Tests.GameFixture;

namespace Adventure.Tests
{
    [Collection("Game")]
    public class LevelFourTests
    {
        [Fact]
        public void TabPassesFocusAndTheirTracksVolumeTheRavineBlocksAndTheLowerHeroIsInFront()
        {
            AudioManager.PlayMusic("Psyco.mp3", 0, true); // LevelThree loads the second hero's track
            var level = Stage(new LevelFour());
            var heroes = Field<List<Hero>>(level, "heroes");

            Frames(1);
            // With BackToFront sorting, a smaller depth is drawn on top, so hero 1 starts in
            // front.
            Assert.True(heroes[1].Depth < heroes[0].Depth);
            Press(30, Keys.Right);
            Assert.Equal(490, heroes[0].Position.X);
            Press(6, Keys.Down);
            // Six steps down take hero 0 to Y 520, lower on screen than hero 1, and it now has the
            // smaller depth.
            Assert.True(heroes[0].Depth < heroes[1].Depth);

            TakeAudio();
            Press(1, Keys.Tab);
            Assert.True(heroes[1].HasFocus);
            Assert.False(heroes[0].HasFocus);
            // Tab changes only volumes: the track of the hero losing focus is muted to -10000 and
            // the other set to 0, and neither is played or paused; \r is removed so the pattern
            // matches on any line ending.
            Assert.Matches("^Audio volume: .*Dreamwalker.mp3 volume -10000 playing\nAudio volume: .*Music/Psyco.mp3 volume 0 paused\n$", TakeAudio().Replace("\r", ""));
            Press(1, Keys.Up);
            Assert.Equal(480, heroes[1].Position.Y);
            Assert.Equal(520, heroes[0].Position.Y);

            Press(1, Keys.Tab);
            Assert.True(heroes[0].HasFocus);
            Assert.Matches("^Audio volume: .*Dreamwalker.mp3 volume -10000 playing\nAudio volume: .*Psyco.mp3 volume -10000 paused\nAudio volume: .*Dreamwalker.mp3 volume 0 playing\n$", TakeAudio().Replace("\r", ""));
        }
    }
}
