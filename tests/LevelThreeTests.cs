/*
 * Plays LevelThree from freeing the second hero to leaving for LevelFour. A second test checks
 * that the kunai, like LevelOne's button, does not stop a walk right beneath it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using CoreLayer;
using Core.Controls;
using Core.Objects;
using Core.Stages;
using static Adventure.Tests.GameFixture;

namespace Adventure.Tests
{
    [Collection("Game")]
    public class LevelThreeTests
    {
        [Fact]
        public void TheKeyFreesThePrisonerWhoseKunaiPassesThePolicemanForLevelFour()
        {
            var level = Stage(new LevelThree());
            var heroes = Field<List<Hero>>(level, "heroes");
            Item kunai = Field<Item>(level, "keyKunai");
            Label tab = Field<Label>(level, "pressTab");

            Press(1, Keys.Down);
            Press(45, Keys.Right);
            Press(1, Keys.E);
            // After one step down and 45 steps right, E makes hero 0 drag the kunai.
            Assert.Same(kunai, heroes[0].DraggingItem);

            TakeAudio();
            Press(15, Keys.Left);
            Press(12, Keys.Up);
            Assert.Equal("LevelThree/gabbiaaperta", Field<Sprite2D>(level, "jail").Texture.Name);
            Assert.Equal(2, heroes.Count);
            Assert.Equal(new Vector2(50, 400), heroes[1].Position);
            // Bringing the kunai to the jail opens it, adds hero 1 at (50, 400) and plays Psyco
            // and then Dreamwalker.
            Assert.Matches("(?s)Audio Play: .*Music/Psyco.mp3.*Audio Play: .*Music/Dreamwalker.mp3", TakeAudio());
            Assert.True(tab.IsVisible);

            Press(12, Keys.Down);
            Press(1, Keys.E);
            Assert.Null(heroes[0].DraggingItem);
            Press(1, Keys.Tab);
            Assert.True(heroes[1].HasFocus);
            Assert.False(heroes[0].HasFocus);
            Assert.False(tab.IsVisible);
            // E drops the kunai. Tab then gives hero 1 the focus, hides the Tab hint, pauses
            // Dreamwalker and plays Psyco.
            Assert.Matches("(?s)Audio Pause: .*Music/Dreamwalker.mp3.*Audio Play: .*Music/Psyco.mp3", TakeAudio());

            Press(7, Keys.Up);
            Press(25, Keys.Right);
            // From (50, 400), seven steps up give Y 260. Twenty-five steps right would reach 550,
            // but the hero stops at 470, where E picks up the kunai.
            Assert.Equal(new Vector2(470, 260), heroes[1].Position);
            Press(1, Keys.E);
            Assert.Same(kunai, heroes[1].DraggingItem);
            Assert.Equal("LevelThree/kunai", kunai.Sprite.Texture.Name);

            Press(42, Keys.Right);
            Assert.True(Field<Sprite2D>(level, "censored").IsVisible);
            Assert.False(Field<Sprite2D>(level, "policeMan").IsVisible);
            Assert.True(Field<Sprite2D>(level, "deadPoliceMan").IsVisible);
            // Carrying the kunai on past the policeman shows the censored overlay, swaps policeMan
            // for deadPoliceMan and removes the door.
            Assert.False(Field<Sprite2D>(level, "door").IsVisible);
            Frames(3);
            Assert.True(Field<Sprite2D>(level, "censored").IsVisible);
            Frames(1);
            // At 100 ms per frame, the overlay stays up for three more frames and is hidden by the
            // fourth.
            Assert.False(Field<Sprite2D>(level, "censored").IsVisible);

            Press(15, Keys.Right);
            Assert.Same(level, StagesManager.Stage);
            Press(1, Keys.Right);
            // LevelThree stays current after 15 more steps, and the next step switches to
            // LevelFour.
            Assert.IsType<LevelFour>(StagesManager.Stage);
        }

        [Fact]
        public void HoldingUpIntoTheKunaiStillLetsTheHeroWalkRightBelowIt()
        {
            var level = Stage(new LevelThree());
            var heroes = Field<List<Hero>>(level, "heroes");

            Press(3, Keys.Down);
            Press(45, Keys.Right);
            Press(1, Keys.Up, Keys.Right);
            Assert.Equal(new Vector2(970, 460), heroes[0].Position);
        }
    }
}
