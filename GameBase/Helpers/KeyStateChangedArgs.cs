using System;

namespace GameBase.Helpers
{
    /// <summary>
    /// Holds the key state changed information
    /// </summary>
    public sealed class KeyStateChangedArgs : EventArgs
    {
        /// <summary>
        /// Create a new key state changed arguments
        /// </summary>
        /// <param name="key">key press that occurred</param>
        public KeyStateChangedArgs(KeysExtension key)
        {
            // This holds the same KeysExtension that InputHelper tracks, so changing its State
            // changes the tracked state.
            Key = key;
        }

        /// <summary>
        /// KeyExtension that holds the key state
        /// </summary>
        public KeysExtension Key { get; set; }
    }
}
