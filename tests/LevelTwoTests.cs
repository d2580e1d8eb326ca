/*
 * Carries LevelTwo's key to the door, with one drop and a second pick-up along the way. A second
 * test checks that the upper railing blocks Up but not Right.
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
    public class LevelTwoTests
    {
        [Fact]
        public void TheHeroCarriesTheKeyDropsItAndOpensTheDoorWithItForLevelThree()
        {
            var level = Stage(new LevelTwo());
            Hero hero = level.Drawables.OfType<Hero>().Single();
            Item key = Field<Item>(level, "key");
            Label toss = Field<Label>(level, "pressEToss");

            Press(1, Keys.Down);
            Press(45, Keys.Right);
            Assert.Equal(new Vector2(890, 420), hero.Position);
            Assert.True(Field<Label>(level, "pressE").IsVisible);
            Assert.Equal("LevelTwo/chiave", key.Sprite.Texture.Name);

            Press(1, Keys.E);
            Assert.Same(key, hero.DraggingItem);
            Assert.True(toss.IsVisible);
            // Picked up by the hero at (890, 420), the key is drawn at (960, 520). One step left
            // puts the hero at X 870 and the key at 840.
            Assert.Equal(new Vector2(960, 520), key.Sprite.Position);
            Press(1, Keys.Left);
            Assert.Equal(new Vector2(840, 520), key.Sprite.Position);

            // Ten frames of 100 ms wait out the one-second delay before the key can be tossed.
            Frames(10);
            Press(1, Keys.E);
            Assert.Null(hero.DraggingItem);
            Assert.False(toss.IsVisible);
            Assert.Equal(new Vector2(860, 520), key.Sprite.Position);

            Press(10, Keys.Up);
            // Ten steps up from 420 would reach Y 220, but the hero stops at 280.
            Assert.Equal(new Vector2(870, 280), hero.Position);
            Press(1, Keys.E);
            Assert.Same(key, hero.DraggingItem);

            Press(37, Keys.Right);
            Assert.False(Field<Sprite2D>(level, "door").IsVisible);
            Assert.Same(level, StagesManager.Stage);
            Press(1, Keys.Right);
            Assert.IsType<LevelThree>(StagesManager.Stage);
        }

        [Fact]
        public void TheUpperRailingStopsTheHeroGoingUpButNotAlongIt()
        {
            var level = Stage(new LevelTwo());
            Hero hero = level.Drawables.OfType<Hero>().Single();

            Press(20, Keys.Right);
            Press(12, Keys.Up);
            // Twenty steps take X from 50 to 450. Twelve steps up would reach Y 160, but the
            // railing holds the hero at 220, while Up with Right still moves X to 470.
            Assert.Equal(new Vector2(450, 220), hero.Position);
            Press(1, Keys.Up, Keys.Right);
            Assert.Equal(new Vector2(470, 220), hero.Position);
        }
    }
}
