/*
 * Checks rules for items, input, the hero and sprite sheets directly, calling Update and
 * HandleInput by hand with chosen elapsed times instead of running whole frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Core.Objects;
using Core.Stages;
using ResourcesManager;
using GameBase.Helpers;
using static Adventure.Tests.GameFixture;

namespace Adventure.Tests
{
    [Collection("Game")]
    public class RulesTests
    {
        static GameTime Elapsed(int milliseconds)
        {
            return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
        }

        [Fact]
        public void AnItemTakesEAndATossOnlyAfterASecondSinceItWasLastUsed()
        {
            int uses = 0;
            Item item = null;
            item = new Item(() => { uses++; item.IsEventResolved = true; });
            Hold(Keys.E);

            item.Update(Elapsed(700));
            item.HandleInput();
            item.Update(Elapsed(0));
            // 700 ms is under the one-second delay, so holding E uses nothing.
            Assert.Equal(0, uses);

            item.Update(Elapsed(500));
            // 700 plus 500 would be 1200, but the delay stops at 1000.
            Assert.Equal(1000, item.DelayToActivate);
            item.HandleInput();
            item.Update(Elapsed(100));
            item.HandleInput();
            item.Update(Elapsed(0));
            // Once the delay is reached, held E runs the action once, and the action marks the
            // event resolved.
            Assert.Equal(1, uses);

            var hero = new Hero { DraggingItem = item };
            item.IsActive = false;
            hero.TossItem();
            Assert.Same(item, hero.DraggingItem);
            item.Update(Elapsed(900));
            item.HandleInput();
            hero.TossItem();
            Assert.Equal(1, uses);
            Assert.Null(hero.DraggingItem);
            Assert.True(item.IsActive);
            Assert.Equal(0, item.DelayToActivate);
            // The first toss is refused and the hero keeps the item. After 900 ms more the toss
            // goes through without using the item: the item is dropped at (20, 0), made active
            // again and its delay reset to 0.
            Assert.Equal(new Vector2(20, 0), item.Sprite.Position);

            Item third = null;
            third = new Item(null, null, () => { uses++; third.IsEventResolved = true; }) { HeroSelected = 3 };
            third.Update(Elapsed(800));
            third.HandleInput();
            third.Update(Elapsed(0));
            // An item given its action as the third argument, with HeroSelected 3, runs it after
            // 800 ms.
            Assert.Equal(2, uses);
            Hold();
        }

        [Fact]
        public void KeyChangesRunWithNoHandlerAndReachOnlyTheHandlersStillSubscribed()
        {
            int changes = 0;
            KeyStateChangedHandler counter = (sender, e) => changes++;
            var input = new InputHelper();
            input.SendInput(new[] { Keys.A });
            Hold(Keys.A);
            // The key change runs with no handler subscribed.
            input.Update(Elapsed(0));

            input.KeyStateChanged += counter;
            Hold();
            input.Update(Elapsed(0));
            input.KeyStateChanged -= counter;
            Hold(Keys.A);
            input.Update(Elapsed(0));
            Hold();
            // Only the release, which happens while the counter is subscribed, is counted.
            Assert.Equal(1, changes);
        }

        [Fact]
        public void TheHeroStaysWithinTheTopLeftAndBottomBounds()
        {
            var hero = new Hero { Texture = LoadResources.Load<Texture2D>("hero"), Position = new Vector2(50, 165) };
            hero.MoveUp(20);
            hero.MoveUp(20);
            hero.MoveLeft(20);
            hero.MoveLeft(20);
            // From (50, 165), one step up reaches 145 and one step left reaches 30. The second
            // step of each is refused, so 145 is the top bound and 30 the left bound.
            Assert.Equal(new Vector2(30, 145), hero.Position);

            hero.Position = new Vector2(30, 560);
            hero.MoveDown(20);
            hero.MoveDown(20);
            // 560 plus 20 is 580, the bottom bound, so the second step down is refused.
            Assert.Equal(new Vector2(30, 580), hero.Position);
            hero.Update(Elapsed(0));
            // After the leftward moves, Update draws the hero flipped horizontally.
            Assert.Equal(SpriteEffects.FlipHorizontally, hero.Effect);
        }

        [Fact]
        public void ASpriteSheetDrawsOnlyItsCurrentCellOfTheFrameGrid()
        {
            var sheet = new Texture2D(RunningGame.GraphicsDevice, 8, 4);
            var texels = new Color[32];
            // Texel i sits at column i % 8 and row i / 8. Red is 20, 80, 140 or 200 for each pair
            // of columns, and green is 20 for rows 0 and 1 and 140 for rows 2 and 3.
            for (int i = 0; i < 32; i++)
                texels[i] = new Color(i % 8 / 2 * 60 + 20, i / 16 * 120 + 20, 100);
            sheet.SetData(texels);
            var hero = new Hero { Texture = sheet, FrameNumber = new Point(4, 2), ActualFrame = new Point(1, 1) };
            hero.Position = new Vector2(500, 400);
            hero.Scale = new Vector2(50);
            hero.Depth = 0.5f;
            Stage(new Test()).Drawables.Add(hero);

            Color[] screen = Screen();
            // FrameNumber (4, 2) splits the sheet into cells of 2 by 2 texels. Cell (1, 1) has red
            // 80 and green 140, and scaled by 50 it covers 100 pixels from (500, 400), so (610,
            // 450) and (550, 510) stay black.
            Assert.Equal(new Color(80, 140, 100), Pixel(screen, 550, 450));
            Assert.Equal(Color.Black, Pixel(screen, 610, 450));
            Assert.Equal(Color.Black, Pixel(screen, 550, 510));
        }
    }
}
