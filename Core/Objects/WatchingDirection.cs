/*
 * Enumerates the four screen directions as named values.
 */
namespace Core.Objects
{
    public enum WatchingDirection { Up, Down, Right, Left };
}
