/*
 * Walks the LevelOne hero with held keys to check the button, its hint, the door to LevelTwo and
 * the walls that stop the hero. Each held frame moves it 20 pixels from its start at (50, 400).
 */
using System.Linq;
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
    public class LevelOneTests
    {
        [Fact]
        public void TheHeroPushesTheButtonAndLeavesThroughTheDoorForLevelTwo()
        {
            var level = Stage(new LevelOne());
            Hero hero = level.Drawables.OfType<Hero>().Single();
            Item button = Field<Item>(level, "button");
            Label hint = Field<Label>(level, "pressE");
            TakeAudio();

            Press(1, Keys.Right);
            // One held frame moves X from 50 to 70, and the release frame that Press adds moves
            // nothing.
            Assert.Equal(new Vector2(70, 400), hero.Position);
            Assert.Equal(new Point(1, 0), hero.ActualFrame);
            Assert.Equal("LevelOne/button", button.Sprite.Texture.Name);
            Press(1, Keys.Down);
            Press(2, Keys.Right);
            Assert.Equal(new Vector2(110, 420), hero.Position);
            Assert.Equal(Point.Zero, hero.ActualFrame);
            // Each step plays a footstep effect numbered from 1 to 21.
            Assert.Matches("Audio Play: .*Fx/Footsteps/Footstep([1-9]|1[0-9]|2[01]).wav", TakeAudio());

            Press(45, Keys.Right);
            // 45 steps from 110 would reach 1010, but the hero is held at 890 beside the button,
            // which changes texture and shows the hint.
            Assert.Equal(890, hero.Position.X);
            Assert.Equal("LevelOne/buttonVistoDaUno", button.Sprite.Texture.Name);
            Assert.True(hint.IsVisible);
            Assert.Equal("Press 'E' to push the button!", hint.Text);

            Press(1, Keys.E);
            Assert.Matches("Audio Play: .*Fx/ButtonPress.wav", TakeAudio());
            Assert.False(Field<Sprite2D>(level, "door").IsVisible);
            Assert.False(hint.IsVisible);

            Press(8, Keys.Up);
            Press(35, Keys.Right);
            // Eight steps up bring Y to 260. After 35 steps right LevelOne is still current, and
            // the next step goes through the opened doorway.
            Assert.Same(level, StagesManager.Stage);
            Press(1, Keys.Right);
            Assert.IsType<LevelTwo>(StagesManager.Stage);
            // LevelTwo is pushed over LevelOne, which stays on the stack beneath it.
            Assert.Same(level, StagesManager.Stages.Peek());
        }

        [Fact]
        public void TheBuildingTheClosedDoorAndTheRightWallEachStopTheHero()
        {
            var level = Stage(new LevelOne());
            Hero hero = level.Drawables.OfType<Hero>().Single();

            Press(9, Keys.Up);
            Press(70, Keys.Right);
            // Nine steps up take Y from 400 to 220, and the building halts the 70 steps right at X
            // 1370.
            Assert.Equal(new Vector2(1370, 220), hero.Position);

            Press(2, Keys.Down);
            Press(5, Keys.Right);
            // At Y 260 the closed door lets the hero go only 20 pixels further, to 1390.
            Assert.Equal(new Vector2(1390, 260), hero.Position);

            Press(2, Keys.Down);
            Press(5, Keys.Right);
            // At Y 300 the right wall stops it at 1470, and the stage does not change.
            Assert.Equal(new Vector2(1470, 300), hero.Position);
            Assert.Same(level, StagesManager.Stage);
        }

        [Fact]
        public void HoldingUpIntoTheButtonStillLetsTheHeroWalkRightBelowIt()
        {
            var level = Stage(new LevelOne());
            Hero hero = level.Drawables.OfType<Hero>().Single();

            Press(3, Keys.Down);
            Press(45, Keys.Right);
            Press(1, Keys.Up, Keys.Right);
            // Three steps down give Y 460 and 45 steps right give X 950. With Up and Right held
            // together, the blocked Up is dropped while Right still moves the hero to 970.
            Assert.Equal(new Vector2(970, 460), hero.Position);
        }

        [Fact]
        public void TheHintIsDrawnInWhiteWithABlackOutline()
        {
            var level = Stage(new LevelOne());
            Color[] Hint() => Region(Screen(), 1290, 840, 310, 60);
            // The region from (1290, 840) to the bottom right corner holds no black before the
            // hint shows, so any black found later comes from its outline.
            Assert.DoesNotContain(Color.Black, Hint());

            Press(1, Keys.Down);
            Press(45, Keys.Right);
            Color[] hint = Hint();
            Assert.Contains(Color.White, hint);
            Assert.Contains(Color.Black, hint);
        }
    }
}
