/*
 * Builds and runs the first stage, where the hero walks a fixed scene, can press a button that
 * opens a door, and moves to the second stage once past the right edge. Initialize loads textures,
 * places the hero, button, door, wall and light cone, and registers them in the stage's Drawables,
 * Updatables and DrawablesText lists. Each Update moves the hero with collision tests against
 * fixed rectangles, works out whether the button is adjacent and inside the moving light area,
 * shows the prompt, forwards input to the button and calls the base update last. The button's
 * callback, ButtonInteract, sets isDoorOpened, which removes the door from the movement tests.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameBase;
using GameBase.Interfaces;
using Core.Controls;
using Core.Objects;

namespace Core.Stages
{
    /// <summary>
    /// Levello 1
    /// </summary>
    public class LevelOne : StageBase, IDrawableItem, IPosition
    {
        #region Fields
            /// <summary>
            /// Set only by ButtonInteract; once it is true, the door rectangle no longer blocks
            /// movement.
            /// </summary>
            private bool isDoorOpened;
            private Hero myHero;

            private Item button;
            private Sprite2D door;
            private Sprite2D buildingWall;
            private Sprite2D conoLuce;
            private Rectangle doorRect;
            private Rectangle buildingRect;
            private Rectangle rightWallRect;
            /// <summary>
            /// Light area that Update recentres on the hero each frame; only the 330 by 370 size
            /// set in Initialize is kept.
            /// </summary>
            private Rectangle areaLuce;

            private Label pressE;
        #endregion

        #region IDrawableItem Implementation
            public Texture2D Texture { get; set; }
            public float Depth { get; set; }
            public Vector2 Origin { get; set; }
            public Vector2 Scale { get; set; }
            public SpriteEffects Effect { get; set; }
            public float Rotation { get; set; }
            public float Alpha { get; set; }
            public bool IsVisible { get; set; }
            public Vector2 Position { get; set; }
        #endregion

        #region Constructors
            public LevelOne()
            {
                Initialize();
            }
        #endregion

        #region Private Methods
                /// <summary>
                /// Vengono inizializzati gli elementi in gioco dell'avventura
                /// </summary>
                private void Initialize()
                {
                    Texture = ResourcesManager.LoadResources.Load<Texture2D>("fondale");
                    Scale = Vector2.One;
                    IsVisible = true;
                    Depth = 1f;

                    #region Hero Creator
                        myHero = new Hero();
                        myHero.Texture = ResourcesManager.LoadResources.Load<Texture2D>("hero");
                        myHero.HasFocus = true;
                        myHero.Position = new Vector2(50, 400);
                        myHero.Depth = 0.04f;

                        myHero.MusicName = "Dreamwalker.mp3";
                        StageBase.PlayMusic(myHero.MusicName, 0, true);
                    #endregion

                    #region Object Creator
                        button = new Item(ButtonInteract);
                        button.HeroSelected = 1;
                        button.ItemOne = ResourcesManager.LoadResources.Load<Texture2D>("LevelOne/buttonVistoDaUno");
                        // The lit texture is assigned now so ColliderArea has a size before any
                        // Update swaps textures.
                        button.Sprite.Texture = button.ItemOne;
                        button.ItemShadow = ResourcesManager.LoadResources.Load<Texture2D>("LevelOne/button");
                        button.Sprite.Position = new Vector2(1000, 700);

                        door = new Sprite2D(false);
                        door.Texture = ResourcesManager.LoadResources.Load<Texture2D>("spriteporta");
                        door.Position = new Vector2(1498, 265);

                        buildingWall = new Sprite2D(false);
                        buildingWall.Texture = ResourcesManager.LoadResources.Load<Texture2D>("paretePalazzo");
                        buildingWall.Position = new Vector2(1600 - buildingWall.Texture.Width, 0);
                        buildingWall.Depth = 0.03f;

                        conoLuce = new Sprite2D(false);
                        conoLuce.Texture = ResourcesManager.LoadResources.Load<Texture2D>("conoOmbra");
                        conoLuce.Position = Vector2.Zero;
                        conoLuce.Depth = 0.02f;
                        areaLuce = new Rectangle(0, 0, 330, 370); 
                    #endregion

                    #region Management Things
                        // Only the hero and the button go into Updatables; the door, wall and cone
                        // are drawn but never updated.
                        Drawables.Add(myHero); 
                        Updatables.Add(myHero);
                        Drawables.Add(button.Sprite);
                        Updatables.Add(button);
                        Drawables.Add(door);
                        Drawables.Add(buildingWall);
                        Drawables.Add(conoLuce);
                        doorRect = new Rectangle((int)door.Position.X, (int)door.Position.Y, door.Texture.Width, door.Texture.Height);
                        // Fixed blockers: the building covers x from 1470 and y from 0 to 520, and
                        // the right wall starts at (1570, 570). The band between y 520 and 570 is
                        // covered by neither.
                        buildingRect = new Rectangle(1470, 0, 1000, 520);
                        rightWallRect = new Rectangle(1570, 570, 1000, 1000);

                        pressE = new Label(FontType.Standard);
                        pressE.Text = "Press 'E' to push the button!";
                        pressE.Position = new Vector2(1300, 850);
                        pressE.IsVisible = false;
                        DrawablesText.Add(pressE);
                    #endregion
                }
        #endregion

        #region Public Methods
        public override void Update(GameTime gameTime)
        {
            // Movement runs before CheckCollision, so focus is judged from the hero's position
            // after this frame's step.
            MoveHero(gameTime);
            CheckCollision();

            conoLuce.Position = new Vector2(myHero.Position.X - 1900, myHero.Position.Y - 900);
            // Centres the 330-wide light area on the hero's x plus 50 and starts it 50 above the
            // hero; for example, a hero at (50, 400) gives a rectangle from (-65, 350) to (265,
            // 720).
            areaLuce.X = (int)myHero.Position.X - areaLuce.Width / 2 + 50;
            areaLuce.Y = (int)myHero.Position.Y - 50; 

            if (areaLuce.Intersects(button.ColliderArea())){
                button.IsLit = true;
            }
            else
                button.IsLit = false;

            // Input is forwarded only while the hero is adjacent. Once ButtonInteract deactivates
            // the button, the prompt hides and HandleInput still runs but does nothing.
            if(button.HasFocus){
                if (button.IsActive == true)
                    pressE.IsVisible = true;
                else
                    pressE.IsVisible = false;

                button.HandleInput();
            }
            else
                pressE.IsVisible = false;

            // Crossing x 1600 raises a transition to a newly built LevelTwo, and the check repeats
            // on every Update while the hero stays past that line.
            if (myHero.Position.X > 1600)
            {
                LevelTwo nextLevel = new LevelTwo();
                StageTransactionArgs levelTransaction = new StageTransactionArgs(nextLevel,StageTransactionArgs.TransactionTo.Next);
                RaiseStageTransaction(this, levelTransaction, true);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Walks the hero in 20-pixel steps while arrow keys are held, at most one step per 100 ms.
        /// Each step is tested against the button, building, closed door and right wall before it
        /// is applied.
        /// </summary>
        public void MoveHero(GameTime gameTime)
        {
            KeyboardState keyboardState = Keyboard.GetState();

            if (keyboardState.IsKeyDown(Keys.Up)||
                keyboardState.IsKeyDown(Keys.Down)||
                keyboardState.IsKeyDown(Keys.Right)||
                keyboardState.IsKeyDown(Keys.Left))
               
            {
                // The first frame of a walk only advances the animation and returns, without
                // moving or counting time.
                if (myHero.isFirstStep == true)
                {
                    myHero.NextFrame();
                    myHero.isFirstStep = false;
                    return;
                }

                // Time accumulates only while an arrow key is held and resets to 0 on each step,
                // so overshoot is dropped; at 16 ms frames, a step comes on the seventh frame,
                // after 112 ms.
                myHero.walkDelay = myHero.walkDelay + gameTime.ElapsedGameTime.Milliseconds;
                
                if(myHero.walkDelay >= 100)
                {
                    myHero.walkDelay = 0;
                    myHero.NextFrame();
                    // Random.Next(1, 22) yields 1 to 21 and picks the footstep file; the sound
                    // plays only when the animation is at frame (0, 0).
                    Random random = new Random();
                    int randomNumber = random.Next(1, 22);
                   
                    if (myHero.ActualFrame == Point.Zero)
                        StageBase.PlayFx("Footsteps/Footstep" + randomNumber + ".wav");

                    // Up wins over Down and Right over Left. The vertical test uses the current
                    // collider, which is then re-read, so the horizontal test starts wherever the
                    // vertical move left the hero.
                    Rectangle heroTempRect = myHero.ColliderArea();

                    if (keyboardState.IsKeyDown(Keys.Up))
                    {
                        heroTempRect.Y -= 20;

                        if (!heroTempRect.Intersects(button.ColliderArea()) &&
                            !heroTempRect.Intersects(buildingRect) &&
                            (!heroTempRect.Intersects(doorRect) || isDoorOpened == true)&&
                            !heroTempRect.Intersects(rightWallRect))
                        {
                            myHero.MoveUp(20);
                        }
                    }
                    else if(keyboardState.IsKeyDown(Keys.Down)){
                        heroTempRect.Y += 20;
                        if (!heroTempRect.Intersects(button.ColliderArea()) &&
                            !heroTempRect.Intersects(buildingRect))
                            if(!heroTempRect.Intersects(doorRect) || isDoorOpened == true)
                                if (!heroTempRect.Intersects(rightWallRect))
                                {
                                    myHero.MoveDown(20);
                                }
                    }

                    heroTempRect = myHero.ColliderArea();
                    if (keyboardState.IsKeyDown(Keys.Right))
                    {
                        heroTempRect.X += 20;

                        if (!heroTempRect.Intersects(button.ColliderArea()) &&
                            !heroTempRect.Intersects(buildingRect) &&
                            (!heroTempRect.Intersects(doorRect) || isDoorOpened == true)&&
                            !heroTempRect.Intersects(rightWallRect))
                        {
                            myHero.MoveRight(20);
                        }
                        else
                            myHero.MoveRight(0);
                    }
                    else if(keyboardState.IsKeyDown(Keys.Left)){
                        heroTempRect.X -= 20;
                        if (!heroTempRect.Intersects(button.ColliderArea()) &&
                            !heroTempRect.Intersects(buildingRect) &&
                            (!heroTempRect.Intersects(doorRect) || isDoorOpened == true)&&
                            !heroTempRect.Intersects(rightWallRect))
                        {
                            myHero.MoveLeft(20);
                        }
                        else
                            myHero.MoveLeft(0);
                    }
                        
                }
            }
        }

        /// <summary>
        /// Gives the button focus when the hero's collider, shifted 20 pixels right, left, down or
        /// up in that order, touches it. Movement keeps the hero off the button, so this detects
        /// adjacency within one step.
        /// </summary>
        public void CheckCollision()
        {
            Rectangle temp = myHero.ColliderArea();
            temp.X += 20;
            if (temp.Intersects(button.ColliderArea())) { button.HasFocus = true; return; }

            temp.X -= 40;
            if (temp.Intersects(button.ColliderArea())) { button.HasFocus = true; return; }

            temp.X += 20;
            temp.Y += 20;
            if (temp.Intersects(button.ColliderArea())) { button.HasFocus = true; return; }

            temp.Y -= 40;
            if (temp.Intersects(button.ColliderArea())) { button.HasFocus = true;return;}

            button.HasFocus = false;
        }

        /// <summary>
        /// Invoked from Item.Update after E is accepted. Deactivating the button makes HandleInput
        /// ignore further presses and hides the prompt, and resolving the event stops the repeat
        /// calls. The door is opened and hidden, but the button's collider still blocks movement.
        /// </summary>
        public void ButtonInteract()
        {
            StageBase.PlayFx("ButtonPress.wav");

            button.IsActive = false;
            button.IsEventResolved = true;
            isDoorOpened = true;
            door.IsVisible = false;
        }
        #endregion
    }
}
