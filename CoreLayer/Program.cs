/*
 * Entry point: creates the game, runs its loop until it exits, then disposes it.
 */
namespace CoreLayer
{
    public static class Program
    {
        static void Main()
        {
            using (var game = new MainGame())
                game.Run();
        }
    }
}
