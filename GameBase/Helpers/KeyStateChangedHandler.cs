using Microsoft.Xna.Framework.Input;

namespace GameBase.Helpers
{
    /// <summary>
    /// The delegate and event for checking which key states have changed.
    /// </summary>
    /// <param name="sender">object sending notification of changes</param>
    /// <param name="e">information containing which state changed</param>
    public delegate void KeyStateChangedHandler(object sender, KeyStateChangedArgs e);

    /// <summary>
    /// State of the key
    /// </summary>
    public enum State
    {
        /// <summary>
        /// does it need to be handled
        /// </summary>
        keyPressed,
        /// <summary>
        /// has it been handled
        /// </summary>
        keyReleased
    }
}
