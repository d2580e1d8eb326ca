/*
 * Internal class with only an empty constructor and no state or members.
 */
namespace Core.Controls
{
    class SpriteSheet
    {
        public SpriteSheet()
        {
            
        }
    }
}
