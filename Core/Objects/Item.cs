/*
 * Models a scene object whose texture follows a lighting flag and which, once the E key is
 * accepted, runs one of its stored callbacks. A stage sets IsLit, HasFocus and HeroSelected each
 * frame and calls HandleInput while the object is focused. Update advances the DelayToActivate
 * cooldown and picks the texture. While IsEventResolved is false, Update invokes the callback
 * chosen by HeroSelected on every call, until something sets the flag back to true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameBase.Interfaces;
using GameBase;
using Core.Controls;

namespace Core.Objects
{
    public delegate void InteractiveFunction();

    public class Item: IUpdatable
    {
        /// <summary>
        /// Holds one to three callbacks, indexed by HeroSelected minus one, so HeroSelected must
        /// stay between 1 and the array length for Update to find an entry.
        /// </summary>
        private InteractiveFunction[] launchInteractiveFunction;

        #region Properties
            public Texture2D ItemOne {get; set;}
            public Texture2D ItemTwo { get; set; }
            public Texture2D ItemThree { get; set; }
            public Texture2D ItemShadow { get; set; }
            public Sprite2D Sprite { get; set; }
            public bool IsEventResolved { get; set; }
            public bool HasFocus { get; set; }
            public bool IsLit { get; set; }
            public int HeroSelected { get; set; }
            public bool IsActive { get; set; }
            /// <summary>
            /// Cooldown in milliseconds, capped at 1000 by Update. Interaction and tossing are
            /// allowed only when it equals exactly 1000. Constructors start it at 200, so 800 ms of
            /// game time must pass before the first use.
            /// </summary>
            public int DelayToActivate { get; set; }
            public bool CanBeTossed {
                get{
                    if (DelayToActivate == 1000)
                        return true;
                    return false;
                }
            }
        #endregion
                
        #region Constructors
            public Item(InteractiveFunction functionOne)
            {
                IsEventResolved = true;
                IsActive = true;

                launchInteractiveFunction = new InteractiveFunction[1];
                launchInteractiveFunction[0] = functionOne;
                Sprite = new Sprite2D(false);
                HeroSelected = 1;
                DelayToActivate = 200;
            }
            public Item(InteractiveFunction functionOne, InteractiveFunction functionTwo)
            {
                IsEventResolved = true;
                IsActive = true;

                launchInteractiveFunction = new InteractiveFunction[2];
                launchInteractiveFunction[0] = functionOne;
                launchInteractiveFunction[1] = functionTwo;
                Sprite = new Sprite2D(false);
                HeroSelected = 1;
                DelayToActivate = 200;
            }

            public Item(InteractiveFunction functionOne, InteractiveFunction functionTwo,InteractiveFunction functionThree)
            {
                IsEventResolved = true;
                IsActive = true;

                launchInteractiveFunction = new InteractiveFunction[3];
                launchInteractiveFunction[0] = functionOne;
                launchInteractiveFunction[1] = functionTwo;
                launchInteractiveFunction[2] = functionThree;
                Sprite = new Sprite2D(false);
                HeroSelected = 1;
                DelayToActivate = 200;
            }
        #endregion

        #region Public Methods
            /// <summary>
            /// Bounds at the sprite's truncated position, sized from whatever texture is assigned
            /// now, so the size changes if the lit and shadow textures differ. Sprite.Texture must
            /// be set before the first call.
            /// </summary>
            public Rectangle ColliderArea()
            {
                return new Rectangle((int)Sprite.Position.X, (int)Sprite.Position.Y, Sprite.Texture.Width, Sprite.Texture.Height);
            }
            private void Interact()
            {
                if (IsEventResolved == true)
                    IsEventResolved = false;
            }

            public void HandleInput()
            {
                // Polls the live keyboard state, so a held E counts on every call; the reset to 0
                // keeps a held key from retriggering until the cooldown refills.
                if (Keyboard.GetState().IsKeyDown(Keys.E))
                {
                    if (IsActive == true && DelayToActivate == 1000)
                    {
                        DelayToActivate = 0;
                        Interact();
                    }
                }
            }

        #endregion

        #region IUpdatable implementation 
            public void Update(GameTime gameTime)
            {
                // Adds this tick's elapsed milliseconds and clamps at 1000 so the exact-equality
                // checks can be met; for example, 980 plus 33 becomes 1000, not 1013.
                if (DelayToActivate < 1000)
                {
                    DelayToActivate += gameTime.ElapsedGameTime.Milliseconds;
                    if (DelayToActivate > 1000)
                        DelayToActivate = 1000;
                }

                // A lit item shows the texture for the selected hero, and a HeroSelected outside 1
                // to 3 leaves the texture unchanged. An unlit item shows the shadow texture.
                if (IsLit == true)
                {
                    switch (HeroSelected)
                    {
                        case 1: Sprite.Texture = ItemOne;
                            break;
                        case 2: Sprite.Texture = ItemTwo;
                            break;
                        case 3: Sprite.Texture = ItemThree;
                            break;
                    }
                }
                else
                    Sprite.Texture = ItemShadow;
                    
                if (IsEventResolved == false)
                    launchInteractiveFunction[HeroSelected - 1].Invoke();
            }
        #endregion
    }
                      
}
