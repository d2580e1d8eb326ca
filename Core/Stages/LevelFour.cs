/*
 * A playable stage with two heroes, one focused at a time, who walk over a background blocked by a
 * door, a building, a right wall and the burrone area. Initialize loads every sprite, registers
 * them in the stage's Drawables and Updatables, and builds the blocking rectangles. Each Update
 * then handles Tab to switch heroes and moves the focused hero in 20-pixel steps gated by a 100 ms
 * walk timer. It also restacks hero depths by their feet and keeps conoLuce and areaLuce on the
 * focused hero before deferring to StageBase.Update.
 */
using System;
using GameBase;
using GameBase.Interfaces;
using Core;
using Core.Controls;
using System.Collections.Generic;
using ResourcesManager;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Core.Objects;

namespace Core.Stages
{
    /// <summary>
    /// Minigame Burrone
    /// </summary>
    public class LevelFour : StageBase, IDrawableItem, IPosition
    {
        #region Feilds
        List<Hero> heroes;
        /// <summary>
        /// Both flags start false; while isDoorOpened is false, doorRect blocks movement in every
        /// direction.
        /// </summary>
        bool isDoorOpened;
        bool isWallDestroyed;
        Sprite2D conoLuce;
        /// <summary>
        /// Moved each Update to sit under the focused hero; its 320 width sets the centering
        /// offset.
        /// </summary>
        Rectangle areaLuce;

        Sprite2D buildingWall;
        Sprite2D door;
        Rectangle doorRect;
        Rectangle buildingRect;
        Rectangle rightWallRect;

        Sprite2D burrone;
        Rectangle burroneRect;
        #endregion

        #region Constructors
        public LevelFour()
        {
            Initialize();
        }
        #endregion

        #region Methods
        public void Initialize()
        {
            Texture = LoadResources.Load<Texture2D>("fondale");
            Scale = Vector2.One;
            IsVisible = true;
            Depth = 1;


            //Per ora crei gli eroi qui
            heroes = new List<Hero>();
            // The first hero starts focused and its music starts here; the second hero's track is
            // only reached through SwitchHero.
            heroes.Add(new Hero());
            heroes[0].Texture = LoadResources.Load<Texture2D>("hero");
            heroes[0].HasFocus = true;
            heroes[0].Position = new Vector2(50, 400);
            heroes[0].Depth = 0.04f;
            heroes[0].HasFocus = true;
            heroes[0].MusicName = "Dreamwalker.mp3";
            StageBase.PlayMusic(heroes[0].MusicName);

            heroes.Add(new Hero());
            heroes[1].Texture = LoadResources.Load<Texture2D>("LevelThree/sneakpazzScaled");
            // HasFocus is set true and then overwritten with false below, so only heroes[0] has
            // focus at start; the five-column sheet needs FrameNumber 5 so NextFrame and
            // ColliderArea divide it correctly.
            heroes[1].HasFocus = true;
            heroes[1].Position = new Vector2(50, 500);
            heroes[1].Depth = 0.04f;
            heroes[1].FrameNumber = new Point(5, 1);
            heroes[1].HasFocus = false;
            heroes[1].MusicName = "Psyco.mp3";
            

            door = new Sprite2D();
            door.Texture = LoadResources.Load<Texture2D>("spriteporta");
            door.Position = new Vector2(1498f, 265f);


            //Cono di luce
            conoLuce = new Sprite2D ();
            conoLuce.Texture = LoadResources.Load<Texture2D>("conoOmbra");
            conoLuce.Position = Vector2.Zero;
            conoLuce.Depth = 0.02f;
            areaLuce = new Rectangle(0, 0, 320, 310);


            buildingWall = new Sprite2D ();
            buildingWall.Texture = LoadResources.Load<Texture2D>("paretePalazzo");
            // Puts the wall's right edge at X 1600 whatever the texture width, e.g. a 300-wide
            // texture sits at X 1300.
            buildingWall.Position = new Vector2 (1600 - buildingWall.Texture.Width, 0);
            buildingWall.Depth = 0.03f;

            burrone = new Sprite2D();
            burrone.Texture = LoadResources.Load<Texture2D>("LevelFour/burrone");
            burrone.Position = new Vector2(500, 284);

            Drawables.Add(burrone);


            // Heroes also go into Updatables so Hero.Update flips them and carries dragged items;
            // the other sprites are only drawn.
            Drawables.Add(heroes[0]);
            Updatables.Add(heroes[0]);

            Drawables.Add(heroes[1]);
            Updatables.Add(heroes[1]);

            Drawables.Add(door);

            Drawables.Add(buildingWall);
            Drawables.Add(conoLuce);

            // doorRect matches the door texture, while the building, right wall and burrone
            // rectangles are fixed sizes reaching well past the screen; burroneRect starts 100
            // pixels right of the burrone sprite's X.
            doorRect = new Rectangle((int)door.Position.X, (int)door.Position.Y, door.Texture.Width, door.Texture.Height);
            buildingRect = new Rectangle(1470, 0, 1000, 520);
            rightWallRect = new Rectangle(1570, 570, 1000, 1000);

            burroneRect = new Rectangle((int)burrone.Position.X + 100, (int)burrone.Position.Y, 2000, 2000);


        }

        public override void Update(GameTime gameTime)
        {
            // Switching runs before moving, so the newly focused hero already takes this frame's
            // arrow input.
            if (IsKeyPressed(Keys.Tab))
            {
                SwitchHero();
            }


            MoveHero(gameTime);
            CheckCollision();

            foreach (Hero h in heroes)
            {
                // Example: a focused hero at (50, 400) puts conoLuce at (-1850, -500) and areaLuce
                // at X 50-160+40 = -70, Y 420.
                if (h.HasFocus)
                {
                    //aggiorno la posizione del cono di luce
                    conoLuce.Position = new Vector2(h.Position.X - 1900, h.Position.Y - 900);
                    areaLuce.X = (int)h.Position.X - (areaLuce.Width / 2) + 40;
                    areaLuce.Y = (int)h.Position.Y + 20;

                }
            }

            base.Update(gameTime);
        }

        public void MoveHero(GameTime gameTime)
        {
            //Clono la lista degli eroi
            List<Hero> clonedHero = new List<Hero>();
            foreach (Hero hero in heroes)
            {
                clonedHero.Add(hero);
            }

            int i;

            //Ciclo che permette di ordinare gli eroi in base alla Y
            //Da quello che ha la Y piu grande a quello che ha la Y piu piccola
            //Mi serve nella rappresentazione a video
            #region Buble Sort
            for (i = 0; i < clonedHero.Count - 1; i++)
            {
                // With the two heroes here, one comparison runs: if index 0 has the smaller
                // collider Y the pair swaps, so the larger Y, lower on screen, ends up first.
                for (int j = 1; j < clonedHero.Count; j++)
                {
                    if (clonedHero[i].ColliderArea().Y < clonedHero[j].ColliderArea().Y)
                    {
                        Hero temp;
                        temp = clonedHero[i];
                        clonedHero[i] = clonedHero[j];
                        clonedHero[j] = temp;
                    }
                }

            }
            #endregion

            #region Depth
            for (i = 0; i < clonedHero.Count; i++)
            {
                // Index 0 gets 0.04 and index 1 gets 0.041, so the heroes never share a depth and
                // their order follows their feet; this overwrites the 0.04 from Initialize every
                // frame.
                clonedHero[i].Depth = 0.04f + (i / 1000f);
            }
            #endregion


            #region controllo movimenti e camramento
            for (i = 0; i < heroes.Count; i++)
            {
                if (heroes[i].HasFocus)
                {

                    KeyboardState state = Keyboard.GetState();


                    // E tosses only for the focused hero and is checked before movement, whether
                    // or not an arrow is held.
                    if (IsKeyPressed(Keys.E))
                    {
                        if (heroes[i].DraggingItem != null)
                        {
                            heroes[i].TossItem();
                        }
                    }



                    if (state.IsKeyDown(Keys.Up) || state.IsKeyDown(Keys.Down) ||
                        state.IsKeyDown(Keys.Right) || state.IsKeyDown(Keys.Left))
                    {
                        if (heroes[i].isFirstStep)
                        {
                            heroes[i].NextFrame();
                            heroes[i].isFirstStep = false;
                        }
                        else
                        {
                            //salviamo quanti millisecondi sono passati fra l'update attuale
                            //e quello precedente
                            heroes[i].walkDelay += gameTime.ElapsedGameTime.Milliseconds;
                            // Frames and steps advance only once 100 ms have built up, e.g. at
                            // about 16 ms per update the seventh update reaches 112, resets to 0
                            // and moves. Releasing every arrow keeps the leftover count for the
                            // next walk.
                            if (heroes[i].walkDelay >= 100)
                            {

                                heroes[i].walkDelay = 0;
                                heroes[i].NextFrame();

                                Random random = new Random();

                                // The upper bound is exclusive, so randomNumber is between 1 and 21
                                // and picks one of Footstep1 to Footstep21.
                                int randomNumber = random.Next(1, 22);
                                // ActualFrame returns to zero once per cycle, so a footstep plays
                                // every fourth step for the four-column hero and every fifth for
                                // the five-column one.
                                if (heroes[i].ActualFrame == Point.Zero)
                                {
                                    StageBase.PlayFx("Footsteps/Footstep" + randomNumber + ".wav");
                                }


                                // Each test shifts a copy of the feet collider by the step size,
                                // and the hero moves only if that copy would hit no blocker;
                                // doorRect counts only while the door is shut. Up wins when Up and
                                // Down are both held, and Hero.MoveUp and MoveDown apply their own
                                // screen limits as well.
                                Rectangle heroCurrentCollider = heroes[i].ColliderArea();
                                if (state.IsKeyDown(Keys.Up))
                                {
                                    heroCurrentCollider.Y = heroCurrentCollider.Y - 20;

                                    if (heroCurrentCollider.Intersects(buildingRect) ||
                                        (heroCurrentCollider.Intersects(doorRect) && !isDoorOpened) ||
                                        heroCurrentCollider.Intersects(rightWallRect) ||
                                        heroCurrentCollider.Intersects(burroneRect))
                                    { }
                                    else heroes[i].MoveUp(20);
                                }
                                else if (state.IsKeyDown(Keys.Down))
                                {
                                    heroCurrentCollider.Y = heroCurrentCollider.Y + 20;
                                    if (!heroCurrentCollider.Intersects(buildingRect)
                                        && !(heroCurrentCollider.Intersects(doorRect)
                                        && !isDoorOpened) && !heroCurrentCollider.Intersects(rightWallRect) && !heroCurrentCollider.Intersects(burroneRect)
                                        )
                                        heroes[i].MoveDown(20);
                                }

                                // Not an else of the vertical branch, so diagonal input moves on
                                // both axes, and the horizontal test takes the collider afresh,
                                // from where the vertical step left the hero.
                                heroCurrentCollider = heroes[i].ColliderArea();
                                // When blocked, MoveRight(0) and MoveLeft(0) keep the hero in
                                // place but still turn it toward the pressed direction; Right wins
                                // over Left.
                                if (state.IsKeyDown(Keys.Right))
                                {
                                    heroCurrentCollider.X = heroCurrentCollider.X + 20;
                                    if (!heroCurrentCollider.Intersects(buildingRect)
                                        && !(heroCurrentCollider.Intersects(doorRect) && !isDoorOpened) && !heroCurrentCollider.Intersects(rightWallRect) && !heroCurrentCollider.Intersects(burroneRect))
                                        heroes[i].MoveRight(20);
                                    else
                                        heroes[i].MoveRight(0);
                                }
                                else if (state.IsKeyDown(Keys.Left))
                                {
                                    heroCurrentCollider.X = heroCurrentCollider.X - 20;
                                    if (!heroCurrentCollider.Intersects(buildingRect)
                                        && !(heroCurrentCollider.Intersects(doorRect) && !isDoorOpened) && !heroCurrentCollider.Intersects(rightWallRect) && !heroCurrentCollider.Intersects(burroneRect))
                                        heroes[i].MoveLeft(20);
                                    else
                                        heroes[i].MoveLeft(0);
                                }

                            }
                        }

                    }



                }
            }
            #endregion
        }

        public void CheckCollision()
        {
        }

        /// <summary>
        /// Passes focus to the next hero, wrapping from the last to the first, mutes the track of
        /// the hero that loses it and restores the next hero's music volume.
        /// </summary>
        private void SwitchHero()
        {
            // Heroes ahead of the focused one get the same muting call, and the loop returns after
            // the first focused hero; with none focused, it mutes every track it visits and gives
            // no one focus.
            for (int i = 0; i < heroes.Count; i++)
            {
                if (heroes[i].HasFocus)
                {
                    heroes[i].HasFocus = false;
                    StageBase.ChangeVolume(heroes[i].MusicName, -10000);
                    int nextIndex;
                    // With two heroes, focus at index 0 passes to 1 and focus at index 1 wraps to
                    // 0.
                    if (i < heroes.Count - 1)
                    {
                        nextIndex = i + 1;
                    }
                    else nextIndex = 0;

                    heroes[nextIndex].HasFocus = true;
                    StageBase.ChangeVolume(heroes[nextIndex].MusicName);
                    return;
                }
                else StageBase.ChangeVolume(heroes[i].MusicName, -10000);
            }
        }




        private void BallInteract()
        {

        }

        private void BombInteract()
        {
            BallInteract();
        }

        private void ButtonInteract()
        { }
        #endregion

        #region Properties
        /// <summary>
        /// These back the stage's IDrawableItem role; Initialize sets Texture to the background,
        /// Scale to one, Depth to 1 and IsVisible true, leaving Position and Origin at zero.
        /// </summary>
        public Texture2D Texture
        {
            get;
            set;
        }
        public float Depth
        {
            get;
            set;
        }
        public Vector2 Origin
        {
            get;
            set;
        }
        public Vector2 Scale
        {
            get;
            set;
        }
        public SpriteEffects Effect
        {
            get;
            set;
        }
        public float Rotation
        {
            get;
            set;
        }
        public float Alpha
        {
            get;
            set;
        }
        public bool IsVisible
        {
            get;
            set;
        }
        public Vector2 Position
        {
            get;
            set;
        }
        #endregion
    }
}
