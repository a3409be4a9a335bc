using Microsoft.Xna.Framework;

namespace BlockFight
{
    /// <summary>
    /// The pads that the players claimed on the title scene.
    /// </summary>
    public static class Player
    {
        public static bool PlayerOneAssigned;
        // 0: no player two; 1: waiting for player two; 2: claimed.
        public static int PlayerTwoAssigned;
        public static PlayerIndex PlayerUno, PlayerDos;
    }
}
