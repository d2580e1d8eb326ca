/*
 * Runs a stage in which a focused hero walks under a moving light, picks up an item that has a key
 * texture and a kunai texture, opens a jail to release a second playable character, and, with that
 * character carrying the item, swaps a policeman for a dead one so the door stops blocking the way
 * out. Initialize builds every sprite, collider and label and registers them in the Drawables,
 * Updatables and DrawablesText lists inherited from StageBase. Each Update advances the overlay
 * timer, layers the policeman, handles Tab and item input, then calls MoveHero and CheckCollision
 * before following the focused hero with the light and testing the exit, jail and policeman
 * triggers. The heroes list, the two opened flags and keyKunai.HeroSelected are the shared state:
 * SwitchHero rotates focus and HeroSelected, and the triggers read them.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using ResourcesManager;

using GameBase;
using GameBase.Interfaces;

using Core.Objects;

using Core.Controls;

#endregion

namespace Core.Stages
{
    /// <summary>
    /// Acts both as a stage and as a drawable item with a position, through the properties at the
    /// end of the class; its own Texture is the background loaded in Initialize.
    /// </summary>
    public class LevelThree : StageBase, IDrawableItem, IPosition
    {

        /// <summary>
        /// Playable characters: one at start, and a second one added when the jail opens.
        /// SwitchHero cycles focus through them in list order.
        /// </summary>
        List<Hero> heroes;
        /// <summary>
        /// isDoorOpened becomes true when the policeman is removed, and from then on doorRect stops
        /// blocking movement; isJailDoorOpened becomes true once the jail trigger fires, so the
        /// second character is created only once.
        /// </summary>
        bool isDoorOpened, isJailDoorOpened;

        /// <summary>
        /// Carryable item; KeyKunaiInteract is passed as the callback for both of its interactions.
        /// </summary>
        Item keyKunai;
        /// <summary>
        /// Sprite kept at a fixed offset from the focused hero in Update.
        /// </summary>
        Sprite2D conoLuce;

        /// <summary>
        /// Lit rectangle that follows the focused hero; the item counts as lit only while it
        /// overlaps this area.
        /// </summary>
        Rectangle areaLuce;

        Sprite2D jail, door, buildingWall, psycoInJail;
        /// <summary>
        /// Blocking rectangles tested by MoveHero; jailWall also fires the jail trigger in Update.
        /// </summary>
        Rectangle doorRect, buildingRect, rightWallRect, jailWall;



        /// <summary>
        /// censored is an overlay shown for a short time when the policeman is swapped for
        /// deadPoliceMan.
        /// </summary>
        Sprite2D policeMan, deadPoliceMan, censored;
        Rectangle policeManRect;

        Label pressTab;
        /// <summary>
        /// Milliseconds since the overlay was shown. It is held at 500 while idle, and any lower
        /// value means the overlay is running and the policeman trigger is disarmed.
        /// </summary>
        int censoredDelay;

        public LevelThree()
        {

            Initialize();
        }

        public void Initialize()
        {
            

             

            // The stage's own texture is the background. Its depth of 1.0 is higher than every
            // other depth set in this class.
            Texture = LoadResources.Load<Texture2D>("fondale");
            Scale = Vector2.One;
            IsVisible = true;
            Depth = 1.0f;

            //HERO
            heroes = new List<Hero>();
            heroes.Add(new Hero());
            heroes[0] = new Hero();
            heroes[0].Texture = LoadResources.Load<Texture2D>("hero");
            heroes[0].HasFocus = true;
            heroes[0].Position = new Vector2(50, 400);
            heroes[0].Depth = 0.04f;
            heroes[0].HasFocus = true;
            // MusicName is the value that SwitchHero and the jail trigger pass to PlayMusic.
            heroes[0].MusicName = "Dreamwalker.mp3";

           
            
            //DOOR
            door = new Sprite2D(false);
            door.Texture = LoadResources.Load<Texture2D>("spriteporta");
            door.Position = new Vector2(1498, 265);
            
            ////conoLuce
            conoLuce = new Sprite2D(false);
            conoLuce.Texture = LoadResources.Load<Texture2D>("conoOmbra");
            conoLuce.Position = Vector2.Zero;
            conoLuce.Depth = 0.02f;

            // A 320 by 310 lit area. Update moves it to the focused hero every frame, so this
            // starting place holds only until the first update.
            areaLuce = new Rectangle(0, 0, 320, 310);

            //BUILDING WALL
            buildingWall = new Sprite2D(false);
            buildingWall.Texture = LoadResources.Load<Texture2D>("paretePalazzo");
            // Right-aligns the wall so that its right edge sits at x 1600.
            buildingWall.Position = new Vector2(1600 - buildingWall.Texture.Width, 0);
            buildingWall.Depth = 0.03f;

            //KUNAI
            keyKunai = new Item(KeyKunaiInteract, KeyKunaiInteract);
            keyKunai.ItemOne = LoadResources.Load<Texture2D>("LevelTwo/chiave");
            keyKunai.ItemTwo = LoadResources.Load<Texture2D>("LevelThree/kunai");
            keyKunai.ItemShadow = LoadResources.Load<Texture2D>("LevelTwo/ombraChiave");
            keyKunai.Sprite.Position = new Vector2(1000, 700);
            // The item starts out showing the key texture.
            keyKunai.Sprite.Texture = keyKunai.ItemOne;

            // PRISON
            jail = new Sprite2D(true);

            // The jail is given both a closed and an open texture, and the closed one shows first.
            // The jail is also added to Updatables; the trigger later sets its HasFocus.
            jail.NormalTexture = LoadResources.Load<Texture2D>("LevelThree/gabbiachiusa");
            jail.SelectedTexture = LoadResources.Load<Texture2D>("LevelThree/gabbiaaperta");
            jail.Texture = jail.NormalTexture;
            jail.Position = new Vector2(500, 200);
            jail.Scale = new Vector2(1.3f);

            psycoInJail = new Sprite2D(false);
            psycoInJail.Texture = LoadResources.Load<Texture2D>("LevelThree/pazzoideingabbia");
            // Centres the caged figure on the jail. Half the texture width is taken with integer
            // division and then scaled by 1.3, and the origin at half the figure's own width
            // places that point at its middle.
            psycoInJail.Position = new Vector2(jail.Position.X + jail.Texture.Width / 2 * jail.Scale.X, 300);
            psycoInJail.Origin = new Vector2(psycoInJail.Texture.Width / 2, 0);
            psycoInJail.Depth = 0.06f;
            isJailDoorOpened = false;

            policeMan = new Sprite2D(false);
            policeMan.Texture = LoadResources.Load<Texture2D>("LevelThree/policeman");
            policeMan.Position = new Vector2(1420, 320);
            policeMan.Depth = 0.045f;
            policeMan.Scale = new Vector2(0.95f);

            censored = new Sprite2D(false);
            censored.Texture = LoadResources.Load<Texture2D>("LevelThree/transizionePoliziotto");
            censored.Position = new Vector2(1300, 300);
            // The overlay starts hidden, with the smallest depth set in this level.
            censored.Depth = 0.0000001f;
            censored.IsVisible = false;


            deadPoliceMan = new Sprite2D(false);
            deadPoliceMan.Texture = LoadResources.Load<Texture2D>("LevelThree/poliziottodeaddo");
            deadPoliceMan.Position = new Vector2(1450, 450);
            // The dead policeman stays hidden until the policeman trigger fires.
            deadPoliceMan.IsVisible = false;
            

            //SPRITE LIST RELATED OBJECTS

            Drawables.Add(heroes[0]);
            // Only the hero, the item and the jail go into Updatables here; the other sprites are
            // only in Drawables.
            Updatables.Add(heroes[0]);

            Drawables.Add(keyKunai.Sprite);
            Updatables.Add(keyKunai);
            Drawables.Add(door);
            Drawables.Add(buildingWall);
            Drawables.Add(conoLuce);

            Drawables.Add(jail);
            Updatables.Add(jail);
            
            Drawables.Add(psycoInJail);

            Drawables.Add(policeMan);
            Drawables.Add(censored);
            Drawables.Add(deadPoliceMan);

            //COLLIDERS
            doorRect = new Rectangle((int)door.Position.X, (int)door.Position.Y, door.Texture.Width, door.Texture.Height);
            // Right-side building block. Together with rightWallRect, it leaves free the band
            // between y 520 and 570 to the right of x 1470.
            buildingRect = new Rectangle(1470, 0, 1000, 520);
            rightWallRect = new Rectangle(1570, 570, 1000, 1000);
            // The jail collider runs from y 0 down to the jail's scaled bottom, so the hero cannot
            // walk over it from above. Its width is 1.3 times the texture width.
            jailWall = new Rectangle((int)jail.Position.X, 0, (int)(jail.Texture.Width * jail.Scale.X), (int)(jail.Position.Y + jail.Texture.Height * jail.Scale.Y));
            // The policeman trigger is 50 pixels taller than his scaled sprite, so it also reaches
            // below his feet.
            policeManRect = new Rectangle((int)policeMan.Position.X, (int)policeMan.Position.Y,
                (int)(policeMan.Texture.Width * policeMan.Scale.X), (int)(policeMan.Texture.Height * policeMan.Scale.Y) + 50 );


            //TEXT RELATED OBJECTS
            pressTab = new Label(FontType.CourierBig);
            pressTab.Text = "Press 'Tab' to change the character!";
            pressTab.Position = new Vector2(1200, 850);
            // Hidden until the second character appears; SwitchHero hides it again.
            pressTab.IsVisible = false;
            DrawablesText.Add(pressTab);

            // Starts idle at 500, so the overlay is hidden and the policeman trigger is armed.
            censoredDelay = 500;
        }


        public override void Update(GameTime gameTime)
        {
            

            // Counts the overlay timer up by each frame's milliseconds and clamps it at 500. At 16
            // ms a frame, a reset to 0 reaches 500 again on the 32nd frame (32 × 16 = 512, clamped
            // to 500).
            if (censoredDelay < 500)
            {
                censoredDelay += gameTime.ElapsedGameTime.Milliseconds;
                if (censoredDelay > 500)
                {
                    censoredDelay = 500;
                }
            }
            if(censoredDelay == 500)
            {
                censored.IsVisible = false;
            }

            

            //POLICEMAN DEPTH
            foreach (Hero h in heroes)
            {
                if(h.Position.Y < 330)
                {
                    policeMan.Depth = 0.04f;
                    break;
                }
                else
                {
                    policeMan.Depth = 0.045f;
                }
            }
            
            //KEYBOARD

            if (IsKeyPressed(Keys.Tab))
            {
                // Tab cycles focus between heroes.
                SwitchHero();
            }
            // Acts on the focus that CheckCollision set in the previous frame, since
            // CheckCollision runs later in this update.
            if (keyKunai.HasFocus)
            {
                keyKunai.HandleInput();
            }

            
            

            // Moving before checking means the item focus reflects the position after this frame's
            // step.
            MoveHero(gameTime);
            CheckCollision();

            if(areaLuce.Intersects(keyKunai.ColliderArea()))
            {
                keyKunai.IsLit = true;
            }
            else
            {
                keyKunai.IsLit = false;
            }

            
            

            // The new character is collected here and added after the loop, because adding to
            // heroes inside a foreach over heroes would throw InvalidOperationException.
            Hero heroWithChange = null;

            foreach (Hero h in heroes)
            {
                if (h.HasFocus)
                {
                    // Walking the focused hero past x 1620 raises a transition to LevelFour.
                    if (h.Position.X > 1620)
                    {
                        LevelFour nextLevel = new LevelFour();
                        StageTransactionArgs args = new StageTransactionArgs(nextLevel, StageTransactionArgs.TransactionTo.Next);
                        RaiseStageTransaction(this, args, true);
                    }
                    conoLuce.Position = new Vector2(h.Position.X-1900, h.Position.Y - 900);
                    // Example: a hero at (50, 400) puts the 320-wide area at x -70, y 420 (50 -
                    // 160 + 40, 400 + 20).
                    areaLuce.X = (int)(h.Position.X) - areaLuce.Width / 2 + 40;
                    areaLuce.Y = (int)(h.Position.Y) + 20;

                    // Both triggers below need the focused hero to be carrying the item.
                    if (h.DraggingItem == keyKunai)
                    {
                        // SwitchHero sets HeroSelected to the 1-based index of the focused hero,
                        // so 2 means the second character has focus. The timer check blocks a new
                        // trigger while the overlay runs.
                        if (keyKunai.HeroSelected == 2 && !isDoorOpened && censoredDelay == 500)
                        {
                            Rectangle heroRect = h.ColliderArea();
                            heroRect.X = heroRect.X + 20;
                            if (heroRect.Intersects(policeManRect))
                            {
                                // Hides the door and the live policeman, shows the dead one and
                                // the overlay, sets the flag that stops doorRect from blocking,
                                // and restarts the overlay timer from 0.
                                censored.IsVisible = true;
                                isDoorOpened = true;
                                door.IsVisible = false;
                                policeMan.IsVisible = false;
                                deadPoliceMan.IsVisible = true ;

                                censoredDelay = 0;
                            }
                        }
                        if (!isJailDoorOpened)
                        {
                            bool generatePsyco = false;

                            Rectangle heroRect = h.ColliderArea();
                            heroRect.X = heroRect.X + 20;
                            // The first probe reaches 20 pixels to the right. The second goes back
                            // to the hero's own X and reaches 20 pixels up.
                            if (heroRect.Intersects(jailWall))
                            {
                                isJailDoorOpened = true;
                                jail.HasFocus = true;
                                psycoInJail.IsVisible = false;
                                generatePsyco = true;
                                
                            }
                            else
                            {
                                heroRect.X = heroRect.X - 20;
                                heroRect.Y = heroRect.Y - 20;
                                if (heroRect.Intersects(jailWall))
                                {
                                    isJailDoorOpened = true;
                                    jail.HasFocus = true;
                                    psycoInJail.IsVisible = false;
                                    generatePsyco = true;
                                }
                            }
                            if (generatePsyco)
                            {
                                // The released character starts at the first hero's spawn point,
                                // (50, 400), with a 5 by 1 frame sheet and its own music.
                                Hero psyco = new Hero();
                                psyco.Texture = LoadResources.Load<Texture2D>("LevelThree/sneakpazzScaled");
                                psyco.Position = new Vector2(50, 400);
                                psyco.Depth = 0.04f;
                                psyco.FrameNumber = new Point(5, 1);
                                psyco.MusicName = "Psyco.mp3";
                                StageBase.PlayMusic(psyco.MusicName, 0, true);
                                StageBase.PlayMusic(heroes[0].MusicName, 0, true);
                                heroWithChange = psyco;
                            }
                            
                        }
                        
                        
                    }
                    
                }

                
            }


            // Registers the new character for drawing and updating and shows the Tab hint.
            if (heroWithChange != null)
            {
                pressTab.IsVisible = true;
                heroes.Add(heroWithChange);
                Drawables.Add(heroWithChange);
                Updatables.Add(heroWithChange);
            }
            


            base.Update(gameTime);
        }


        /// <summary>
        /// Sets hero draw depths by vertical order, then moves only the focused hero on a 100 ms
        /// step clock.
        /// </summary>
        public void MoveHero(GameTime gameTime)
        {
            //fattore di correzione per la depth
            List<Hero> order = new List<Hero>();
            foreach (Hero h in heroes)
                order.Add(h);

            // Sorts a copy, so heroes keeps the order that SwitchHero relies on. With two heroes,
            // the single pass puts the one with the larger collider Y at index 0.
            int count = order.Count;
            for (int i = 0; i < count - 1; i++)
            {
                
                for (int j = 1; j < count; j++)
                {
                    if (order[i].ColliderArea().Y < order[j].ColliderArea().Y)
                    {
                        Hero h = order[i];
                        order[i] = order[j];
                        order[j] = h;
                    }
                }
            }

            for (int i = 0; i < order.Count; i++)
            {
                // Index 0 gets 0.040 and each following index gets 0.001 more; for example, two
                // heroes get 0.040 and 0.041.
                order[i].Depth = 0.04f + (float)i / 1000;

            }

            foreach (Hero h in heroes)
            {
                
                if (h.HasFocus)
                {
                    KeyboardState key = Keyboard.GetState();

                    // E drops the carried item, if there is one.
                    if (IsKeyPressed(Keys.E))
                    {
                        if(h.DraggingItem!=null)
                            h.TossItem();
                    }

                    // Arrow keys are read as held state, so holding them keeps the hero walking.
                    if (key.IsKeyDown(Keys.Up) || key.IsKeyDown(Keys.Down) || key.IsKeyDown(Keys.Right) || key.IsKeyDown(Keys.Left))
                    {
                        // The first step advances the animation at once instead of waiting 100 ms.
                        if (h.isFirstStep)
                        {
                            h.NextFrame();
                            h.isFirstStep = false;
                        }
                        else
                        {


                            h.walkDelay += gameTime.ElapsedGameTime.Milliseconds;
                            // For every 100 ms of held arrows, the hero advances one frame and may
                            // move 20 pixels, which is about 200 pixels per second.
                            if (h.walkDelay >= 100)
                            {
                                h.walkDelay = 0;

                                h.NextFrame();
                                var rand = new Random();
                                // Random.Next excludes its upper bound, so the footstep file
                                // number is 1 to 21. A sound plays only when the animation wraps
                                // to frame (0, 0).
                                var number = rand.Next(1, 22);
                                if (h.ActualFrame == Point.Zero)
                                {
                                    StageBase.PlayFx("Footsteps/Footstep" + number + ".wav", 0);
                                }
                                // Each move tests a copy of the collider shifted 20 pixels ahead.
                                // The item blocks unless it is the one being carried, the door
                                // blocks until isDoorOpened, and the building, right wall and jail
                                // always block. Up wins over Down and Right over Left, and one
                                // vertical and one horizontal step can both happen on the same
                                // tick.
                                Rectangle areaHero = h.ColliderArea();


                                if (key.IsKeyDown(Keys.Up))
                                {
                                    areaHero.Y = areaHero.Y - 20;
                                    // The horizontal test below takes areaHero afresh, from where
                                    // the vertical step left the hero.
                                    if ((!areaHero.Intersects(keyKunai.ColliderArea()) || keyKunai == h.DraggingItem)
                                        && !areaHero.Intersects(buildingRect) && (!areaHero.Intersects(doorRect) || isDoorOpened == true)
                                        && !areaHero.Intersects(rightWallRect) && !areaHero.Intersects(jailWall))
                                     {
                                         h.MoveUp(20);
                                     }
                                }
                                else if (key.IsKeyDown(Keys.Down))
                                {
                                    areaHero.Y = areaHero.Y + 20;
                                    if (!areaHero.Intersects(keyKunai.ColliderArea()) || keyKunai == h.DraggingItem)
                                    {
                                        if (!areaHero.Intersects(buildingRect))
                                        {
                                            if (!areaHero.Intersects(doorRect) || isDoorOpened == true)
                                            {
                                                if (!areaHero.Intersects(rightWallRect) && !areaHero.Intersects(jailWall))
                                                {
                                                    h.MoveDown(20);
                                                }
                                            }
                                        }
                                    }
                                }
                                
                                areaHero = h.ColliderArea();
                                if (key.IsKeyDown(Keys.Right))
                                {
                                    areaHero.X = areaHero.X + 20;
                                    if (!areaHero.Intersects(keyKunai.ColliderArea()) || keyKunai == h.DraggingItem)
                                    {
                                        if (!areaHero.Intersects(buildingRect))
                                        {
                                            if (!areaHero.Intersects(doorRect) || isDoorOpened == true)
                                            {
                                                if (!areaHero.Intersects(rightWallRect) && !areaHero.Intersects(jailWall))
                                                {
                                                    h.MoveRight(20);
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                    // A blocked step calls MoveRight with 0, so the hero stays in
                                    // place; the Left branch does the same with MoveLeft.
                                    h.MoveRight(0);
                                }
                                else if (key.IsKeyDown(Keys.Left))
                                {
                                    areaHero.X = areaHero.X - 20;
                                    if (!areaHero.Intersects(keyKunai.ColliderArea()) || keyKunai == h.DraggingItem)
                                    {
                                        if (!areaHero.Intersects(buildingRect))
                                        {
                                            if (!areaHero.Intersects(doorRect) || isDoorOpened == true)
                                            {
                                                if (!areaHero.Intersects(rightWallRect) && !areaHero.Intersects(jailWall))
                                                {
                                                    h.MoveLeft(20);
                                                    continue;
                                                }
                                            }
                                        }
                                    }
                                    h.MoveLeft(0);
                                }
                                


                            }
                        }


                    }


                }
            }
        }

        /// <summary>
        /// Gives the item focus when any of four probes around the focused hero touches it, and
        /// clears focus otherwise. Starting from the collider, r is tested at X+20, then X-20, then
        /// at the original X with Y+20, and then with Y-20.
        /// </summary>
        public void CheckCollision()
        {
            foreach (Hero h in heroes)
            {
                if (h.HasFocus)
                {
                    Rectangle r = h.ColliderArea();
                    r.X = r.X + 20;
                    if(r.Intersects(keyKunai.ColliderArea()))
                    {
                        keyKunai.HasFocus = true;
                    }
                    else
                    {
                        r.X = r.X - 40;
                        if (r.Intersects(keyKunai.ColliderArea()))
                        {
                            keyKunai.HasFocus = true;
                        }
                        else
                        {
                            r.X = r.X + 20;
                            r.Y = r.Y + 20;
                            if (r.Intersects(keyKunai.ColliderArea()))
                            {
                                keyKunai.HasFocus = true;
                            }
                            else
                            {
                                r.Y = r.Y - 40;
                                if (r.Intersects(keyKunai.ColliderArea()))
                                {
                                    keyKunai.HasFocus = true;
                                }
                                else
                                {
                                    keyKunai.HasFocus = false;
                                }
                            }
                        }
                    }
                  
                }
            }
        }
        /// <summary>
        /// Moves focus to the next hero in list order, wrapping from the last to index 0, and plays
        /// the new hero's music. With two heroes, focus on 0 goes to 1 and HeroSelected becomes 2;
        /// focus on 1 goes to 0 and HeroSelected becomes 1.
        /// </summary>
        private void SwitchHero()
        {
            pressTab.IsVisible = false;

            

            for (int i = 0; i < heroes.Count; i++)
            {
                if (heroes[i].HasFocus)
                {
                    heroes[i].HasFocus = false;
                    int j;
                    if (i < heroes.Count - 1)
                    {
                        j = i + 1;
                    }
                    else
                    {
                        j = 0;
                    }
                    heroes[j].HasFocus = true;
                    StageBase.PlayMusic(heroes[j].MusicName, 0, true);

                    // HeroSelected is 1-based, which is why the policeman trigger tests for 2.
                    keyKunai.HeroSelected = j + 1;
                    break;
                }
                else
                {
                    // Each hero before the focused one also has its music requested as the loop
                    // passes it.
                    StageBase.PlayMusic(heroes[i].MusicName, 0, true);
                }
            }
        }
        /// <summary>
        /// Hands the item to the focused hero and marks the item inactive and its event resolved.
        /// </summary>
        void KeyKunaiInteract()
        {
            foreach (Hero h in heroes)
            {
                if (h.HasFocus)
                {
                    h.DraggingItem = keyKunai;
                    keyKunai.IsActive = false;
                    keyKunai.IsEventResolved = true;
                }
            }
        }

        #region IDrawableItem Members

        /// <summary>
        /// Drawable properties of the stage itself. Initialize sets Texture, Scale, IsVisible and
        /// Depth; Origin, Effect, Rotation and Alpha keep their defaults.
        /// </summary>
        public Texture2D Texture { get; set; }
        public float Depth { get; set; }
        public Vector2 Origin { get; set; }
        public Vector2 Scale { get; set; }
        public SpriteEffects Effect { get; set; }
        public float Rotation { get; set; }
        public float Alpha { get; set; }
        public bool IsVisible { get; set; }


        #endregion
        #region IPosition Members

        /// <summary>
        /// Never set in this class, so it stays at Vector2's default of (0, 0).
        /// </summary>
        public Vector2 Position { get; set; }


        #endregion
    }
}
