/*
 * Runs the game loop until the game exits, then disposes the game.
 */
namespace BlockFight
{
    public static class Program
    {
        public static void Main()
        {
            using (BlockFightGame game = new BlockFightGame())
            {
                game.Run();
            }
        }
    }
}
