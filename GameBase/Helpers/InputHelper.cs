using System;
using System.Collections.Generic;
using System.Linq;
using GameBase.Interfaces;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace GameBase.Helpers
{
    /// <summary>
    /// Watches the states of the keys sent from the manager
    /// </summary>
    public class InputHelper : IUpdatable
    {
        /// <summary>
        /// Handler for input states
        /// </summary>
        public event KeyStateChangedHandler keyStateChanged;

        /// <summary>
        /// Handler for input states; the first subscriber is stored as it is
        /// </summary>
        public event KeyStateChangedHandler KeyStateChanged
        {
            add
            {
                if (keyStateChanged == null)
                {
                    // The first subscriber is stored as it is, so removing it works, and later
                    // subscribers are combined onto that one.
                    keyStateChanged = value;
                    return;
                }
                keyStateChanged += value;
            }
            remove
            {
                if (keyStateChanged != null)
                {
                    keyStateChanged -= value;
                }
            }
        }

        /// <summary>
        /// List of keys
        /// </summary>
        public List<KeysExtension> keysList{ get; set; }

        /// <summary>
        /// Array of the last keys pressed
        /// </summary>
        public Keys[] keysPressed;


        /// <summary>
        /// Create a new InputHelper
        /// </summary>
        public InputHelper()
        {
            keysList = new List<KeysExtension>();

            // One entry per Keys enum value, so every key starts tracked and released.
            Keys[] list = (Keys[])Enum.GetValues(typeof(Keys));

            foreach (Keys item in list)
            {
                keysList.Add(new KeysExtension(item));
            }
        }

        /// <summary>
        /// Send key inputs to watch
        /// </summary>
        /// <param name="keys"></param>
        public void SendInput(Keys[] keys)
        {
            // Stores the array itself. Update keeps reading it each frame until another array is
            // sent.
            keysPressed = keys;
        }

        /// <summary>
        /// Update any pressed keys
        /// </summary>
        /// <param name="gameTime">default gameTime for XNA</param>
        public void Update(GameTime gameTime)
        {
            // if anything was sent for the keys
            if (keysPressed != null)
            {
                KeyStateChangedArgs stateArgs;
      
                // compare against our known keys
                foreach (Keys key in keysPressed)
                {
                    foreach (KeysExtension item in keysList)
                    {
                        // if the key exists
                        if (item.Key == key)
                        {

                            // if the key was originally in a released state and is now in a pressed state, raise the keypress event for HandleInput
                            if (Keyboard.GetState().IsKeyDown(key) && item.State == State.keyReleased)
                            {
                                // The state is changed before raising the event, so a handler
                                // reads the new state and the same press raises no second event.
                                item.State = State.keyPressed;

                                stateArgs = new KeyStateChangedArgs(item);
                                // The sender is always null. The argument holds the tracked entry
                                // itself.
                                keyStateChanged?.Invoke(null, stateArgs);
                            }

                            // if the key was originally pressed then is now released, raise the keyreleased event for HandleInput
                            if (Keyboard.GetState().IsKeyUp(key) && item.State == State.keyPressed)
                            {
                                // A release is seen only while the key is still in the sent array.
                                item.State = State.keyReleased;

                                stateArgs = new KeyStateChangedArgs(item);
                                keyStateChanged?.Invoke(null, stateArgs);
                            }
                        }
                    }
                }
            }
        }
    }
}
