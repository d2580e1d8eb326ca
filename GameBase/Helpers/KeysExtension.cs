using Microsoft.Xna.Framework.Input;

namespace GameBase.Helpers
{
    /// <summary>
    /// Holds a key and its state
    /// </summary>
    public class KeysExtension
    {

        /// <summary>
        /// The keys in question
        /// </summary>
        public Keys Key;
        
        /// <summary>
        /// State of the keys
        /// </summary>
        public State State;

        /// <summary>
        /// Create a new key extensino
        /// </summary>
        /// <param name="key">key being watched</param>
        public KeysExtension(Keys key)
        {
            Key = key;
            // Keys start released, so the first frame a key is down raises a pressed event.
            State = State.keyReleased;
        }
    }
}
