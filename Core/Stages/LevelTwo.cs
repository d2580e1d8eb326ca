/*
 * Builds and runs the second stage, where the hero picks up a key, carries it into a door to open
 * it, can toss it again, and moves to the third stage past the right edge. Initialize places the
 * hero, key, door, wall, light cone and railings and registers them for drawing, updating and
 * text. Each Update moves the hero, checks key adjacency, opens the door if the carried key
 * reaches it, relights the key, handles the prompt and input, and ends with the base update.
 * KeyInteract hands the key to the hero as DraggingItem, and while it is carried the key no longer
 * blocks movement.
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
    public class LevelTwo : StageBase, IDrawableItem, IPosition
    {
        #region Fields
            /// <summary>
            /// Set only in Update when the hero carries the key into the door, and never cleared.
            /// </summary>
            private bool isDoorOpened;
            private Hero myHero;

            private Item key;
            private Sprite2D conoLuce;
            /// <summary>
            /// Light area recentred on the hero each Update; only its 320 by 310 size from
            /// Initialize is kept.
            /// </summary>
            private Rectangle areaLuce;

            private Sprite2D door;
            private Sprite2D buildingWall;
            private Sprite2D upRailing;
            private Sprite2D downRailing;
            private Sprite2D railingShadow;
            private Rectangle doorRect;
            private Rectangle buildingRect;
            private Rectangle rightWallRect;
            /// <summary>
            /// Only the upper railing gets a collider; the lower railing and the railing shadow are
            /// drawn but never tested.
            /// </summary>
            private Rectangle railingRect;

            private Label pressE;
            /// <summary>
            /// Shown by KeyInteract when the key is picked up, and hidden again when a toss is
            /// requested after the cooldown.
            /// </summary>
            private Label pressEToss;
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
            public LevelTwo()
            {
                Initialize();
            }
        #endregion

        #region Private Methods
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
                        myHero.HasFocus = true;
                    #endregion

                    #region Object Creator
                        key = new Item(KeyInteract);
                        key.HeroSelected = 1;
                        key.ItemOne = ResourcesManager.LoadResources.Load<Texture2D>("LevelTwo/chiave");
                        key.Sprite.Texture = key.ItemOne;
                        key.ItemShadow = ResourcesManager.LoadResources.Load<Texture2D>("LevelTwo/ombraChiave");
                        key.Sprite.Position = new Vector2(1000, 700);

                        door = new Sprite2D(false);
                        door.Texture = ResourcesManager.LoadResources.Load<Texture2D>("spriteporta");
                        door.Position = new Vector2(1498, 265);

                        conoLuce = new Sprite2D(false);
                        conoLuce.Texture = ResourcesManager.LoadResources.Load<Texture2D>("conoOmbra");
                        conoLuce.Position = Vector2.Zero;
                        conoLuce.Depth = 0.02f;
                        areaLuce = new Rectangle(0, 0, 320, 310); 

                        buildingWall = new Sprite2D(false);
                        buildingWall.Texture = ResourcesManager.LoadResources.Load<Texture2D>("paretePalazzo");
                        buildingWall.Position = new Vector2(1600 - buildingWall.Texture.Width, 0);
                        buildingWall.Depth = 0.03f;

                        upRailing = new Sprite2D(false);
                        upRailing.Texture = ResourcesManager.LoadResources.Load<Texture2D>("LevelTwo/ringhieraalto");
                        upRailing.Position = new Vector2(410, 200);

                        downRailing = new Sprite2D(false);
                        downRailing.Texture = ResourcesManager.LoadResources.Load<Texture2D>("LevelTwo/ringhierabasso");
                        // Positions the lower railing so that its bottom edge sits at y 900.
                        downRailing.Position = new Vector2(310, 900 - downRailing.Texture.Height);
                        downRailing.Depth = 0.03f;

                        railingShadow = new Sprite2D(false);
                        railingShadow.Texture = ResourcesManager.LoadResources.Load<Texture2D>("LevelTwo/ombraringhiera");
                        railingShadow.Position = new Vector2(405, 290);
                        railingShadow.Depth = 0.06f;
                    #endregion

                    #region Management Things
                        Drawables.Add(myHero);
                        Updatables.Add(myHero);
                        Drawables.Add(key.Sprite);
                        Updatables.Add(key);
                        Drawables.Add(door);
                        Drawables.Add(buildingWall);
                        Drawables.Add(conoLuce);
                        Drawables.Add(upRailing);
                        Drawables.Add(downRailing);
                        Drawables.Add(railingShadow);
                        doorRect = new Rectangle((int)door.Position.X, (int)door.Position.Y, door.Texture.Width, door.Texture.Height);
                        buildingRect = new Rectangle(1470, 0, 1000, 520);
                        rightWallRect = new Rectangle(1570, 570, 1000, 1000);
                        // Sized from the upper railing texture at (410, 200) and tested in every
                        // movement branch.
                        railingRect = new Rectangle((int)upRailing.Position.X, (int)upRailing.Position.Y, upRailing.Texture.Width, upRailing.Texture.Height);

                        pressE = new Label(FontType.Standard);
                        pressE.Text = "Press 'E' to bring the key!";
                        pressE.Position = new Vector2(1300, 850);
                        pressE.IsVisible = false;
                        DrawablesText.Add(pressE);

                        pressEToss = new Label(FontType.Standard);
                        pressEToss.Text = "Press 'E' to toss the key on the ground!";
                        pressEToss.Position = new Vector2(1200, 850);
                        pressEToss.IsVisible = false;
                        DrawablesText.Add(pressEToss);
                    #endregion
                }
        #endregion

        #region Public Methods
        public override void Update(GameTime gameTime)
        {
            MoveHero(gameTime);
            CheckCollision();

            // While the key is carried, the hero's collider is probed 20 pixels to the right, and
            // touching the door opens and hides it. Only the right side is probed, so the door
            // opens when reached from its left.
            if (myHero.DraggingItem == key) 
            {
                Rectangle heroTempRect = myHero.ColliderArea();
                heroTempRect.X += 20;

                if (heroTempRect.Intersects(doorRect))
                {
                    isDoorOpened = true;
                    door.IsVisible = false;
                }

            }
                
            conoLuce.Position = new Vector2(myHero.Position.X - 1900, myHero.Position.Y - 900);
            // Centres the 320-wide light area on the hero's x plus 40 and starts it 20 below the
            // hero; for example, a hero at (50, 400) gives x -70, y 420.
            areaLuce.X = (int)myHero.Position.X - areaLuce.Width / 2 + 40;
            areaLuce.Y = (int)myHero.Position.Y + 20; 

            // An unlit key shows its shadow texture, so the key's collider size follows whichever
            // texture is current.
            if (areaLuce.Intersects(key.ColliderArea())){
                key.IsLit = true;
            }
            else
                key.IsLit = false;

            if(key.HasFocus){
                if (key.IsActive == true)
                    pressE.IsVisible = true;
                else
                    pressE.IsVisible = false;

                key.HandleInput();
            }
            else
                pressE.IsVisible = false;

            // The exit line here is x 1620 rather than the first stage's 1600, and a new
            // LevelThree is built on every Update past it.
            if (myHero.Position.X > 1620)
            {
                LevelThree nextLevel = new LevelThree();
                StageTransactionArgs levelTransaction = new StageTransactionArgs(nextLevel,StageTransactionArgs.TransactionTo.Next);
                RaiseStageTransaction(this, levelTransaction, true);
            }

            base.Update(gameTime);
        }

        public void MoveHero(GameTime gameTime)
        {
            KeyboardState keyboardState = Keyboard.GetState();

            // Toss handling runs before movement. The toss prompt hides only when CanBeTossed is
            // true, which needs 1000 ms of game time after the pickup reset the key's delay to 0;
            // TossItem is called either way.
            if (IsKeyPressed(Keys.E)&& myHero.DraggingItem != null){
                if (myHero.DraggingItem.CanBeTossed == true)
                    pressEToss.IsVisible = false;
                myHero.TossItem();
            }

            if (keyboardState.IsKeyDown(Keys.Up)||
                keyboardState.IsKeyDown(Keys.Down)||
                keyboardState.IsKeyDown(Keys.Right)||
                keyboardState.IsKeyDown(Keys.Left))
               
            {
                // A first step only advances the animation and returns, skipping this call's
                // movement and footstep logic.
                if (myHero.isFirstStep == true)
                {
                    myHero.NextFrame();
                    myHero.isFirstStep = false;
                    return;
                }

                // Same pacing as the first stage: one 20-pixel step after at least 100 ms of held
                // keys, with the timer reset to 0 on each step.
                myHero.walkDelay = myHero.walkDelay + gameTime.ElapsedGameTime.Milliseconds;
                
                if(myHero.walkDelay >= 100)
                {
                    myHero.walkDelay = 0;
                    myHero.NextFrame();
                    Random random = new Random();
                    int randomNumber = random.Next(1, 22);
                   
                    if (myHero.ActualFrame == Point.Zero)
                        StageBase.PlayFx("Footsteps/Footstep" + randomNumber + ".wav");

                    // The collider is tested at the would-be position; the horizontal part of a
                    // diagonal move is tested from where the vertical step left the hero.
                    Rectangle heroTempRect = myHero.ColliderArea();

                    if (keyboardState.IsKeyDown(Keys.Up))
                    {
                        heroTempRect.Y -= 20;

                        // The key blocks only while it lies on the ground; as the hero's
                        // DraggingItem it may overlap freely. The upper railing is an extra
                        // blocker in every direction.
                        if ((!heroTempRect.Intersects(key.ColliderArea()) || key == myHero.DraggingItem) &&
                            !heroTempRect.Intersects(buildingRect) &&
                            (!heroTempRect.Intersects(doorRect) || isDoorOpened == true)&&
                            !heroTempRect.Intersects(rightWallRect) &&
                            !heroTempRect.Intersects(railingRect))
                        {
                            myHero.MoveUp(20);
                        }
                    }
                    else if(keyboardState.IsKeyDown(Keys.Down)){
                        heroTempRect.Y += 20;
                        if (!heroTempRect.Intersects(key.ColliderArea()) || key == myHero.DraggingItem )
                            if (!heroTempRect.Intersects(buildingRect))
                                if(!heroTempRect.Intersects(doorRect) || isDoorOpened == true)
                                    if (!heroTempRect.Intersects(rightWallRect) &&
                                        !heroTempRect.Intersects(railingRect))
                                    {
                                        myHero.MoveDown(20);
                                    }
                    }

                    heroTempRect = myHero.ColliderArea();
                    if (keyboardState.IsKeyDown(Keys.Right))
                    {
                        heroTempRect.X += 20;

                        if ((!heroTempRect.Intersects(key.ColliderArea())|| key == myHero.DraggingItem) &&
                            !heroTempRect.Intersects(buildingRect) &&
                            (!heroTempRect.Intersects(doorRect) || isDoorOpened == true)&&
                            !heroTempRect.Intersects(rightWallRect) &&
                            !heroTempRect.Intersects(railingRect))
                        {
                            myHero.MoveRight(20);
                        }
                        else
                            myHero.MoveRight(0);
                    }
                    else if(keyboardState.IsKeyDown(Keys.Left)){
                        heroTempRect.X -= 20;
                        if ((!heroTempRect.Intersects(key.ColliderArea())|| key == myHero.DraggingItem ) &&
                            !heroTempRect.Intersects(buildingRect) &&
                            (!heroTempRect.Intersects(doorRect) || isDoorOpened == true)&&
                            !heroTempRect.Intersects(rightWallRect) &&
                            !heroTempRect.Intersects(railingRect))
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
        /// Gives the key focus when the hero's collider shifted 20 pixels right, left, down or up
        /// touches it. The first hit returns early; otherwise focus is cleared.
        /// </summary>
        public void CheckCollision()
        {
            Rectangle temp = myHero.ColliderArea();
            temp.X += 20;
            if (temp.Intersects(key.ColliderArea())) { key.HasFocus = true; return; }

            temp.X -= 40;
            if (temp.Intersects(key.ColliderArea())) { key.HasFocus = true; return; }

            temp.X += 20;
            temp.Y += 20;
            if (temp.Intersects(key.ColliderArea())) { key.HasFocus = true; return; }

            temp.Y -= 40;
            if (temp.Intersects(key.ColliderArea())) { key.HasFocus = true; return;}

            key.HasFocus = false;
        }

        /// <summary>
        /// Invoked from Item.Update after E is accepted on the key. The hero starts dragging it,
        /// and deactivating the key keeps the pickup prompt hidden and makes HandleInput ignore E.
        /// Resolving the event stops repeat calls, and the toss prompt appears.
        /// </summary>
        public void KeyInteract()
        {
            myHero.DraggingItem = key;

            key.IsActive = false;
            key.IsEventResolved = true;

            pressEToss.IsVisible = true;
        }

        #endregion
    }
}
