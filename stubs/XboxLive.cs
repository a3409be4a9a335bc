// Stand-in for the Xbox Live sign-in service, which is not rebuilt here: it signs nobody in.
using Microsoft.Xna.Framework;

namespace BlockFight.Stubs
{
    public static class XboxLive
    {
        // Returns whether the player is now signed in.
        public static bool SignIn(PlayerIndex player)
        {
            return false;
        }
    }
}
