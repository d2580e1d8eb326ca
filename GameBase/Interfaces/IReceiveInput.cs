using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameBase.Interfaces
{
    /// <summary>
    /// Receive input from a an input manager.
    /// </summary>
    public interface IReceiveInput
    {
        /// <summary>
        /// Receive a key input for handling
        /// </summary>
        /// <param name="keys">set of keys pressed</param>
        void SendInput(Keys[] keys);
    }
}
