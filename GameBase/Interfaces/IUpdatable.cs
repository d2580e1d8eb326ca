using Microsoft.Xna.Framework;

namespace GameBase.Interfaces
{
    /// <summary>
    /// Used when an item needs to be updated every game cycle.
    /// </summary>
    public interface IUpdatable
    {
        /// <summary>
        /// Implements the logic to update the item.
        /// </summary>
        /// <param name="gameTime">Used to take into account computer procssing speed when updating the item.</param>
        void Update(GameTime gameTime);
    }
}
