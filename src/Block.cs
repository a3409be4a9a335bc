/*
 * Each block takes its size from its texture and draws through the SpriteBatch that the game
 * registers. Its Visible flag alone marks it as still standing, so once CheckCollision clears that
 * flag, Draw skips the block and later overlaps change nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BlockFight
{
    /// <summary>
    /// A block of the wall; a rectangle that hits it knocks it out: it is neither drawn nor hit again.
    /// </summary>
    public class Block : DrawableGameComponent
    {
        protected Texture2D texture;
        protected SpriteBatch spriteBatch;

        public Block(Game game, ref Texture2D theTexture, Vector2 thePosition)
            : base(game)
        {
            this.texture = theTexture;
            // A 32 by 32 texture placed at (100, 40) gives bounds covering x 100 to 131 and y 40
            // to 71.
            this.Bounds = new Rectangle(thePosition.ToPoint(), theTexture.Bounds.Size);
        }

        public int Index { get; set; }
        public Rectangle Bounds { get; }

        public override void Initialize()
        {
            this.spriteBatch = (SpriteBatch)this.Game.Services.GetService(typeof(SpriteBatch));
        }

        public void CheckCollision(Rectangle rect)
        {
            if (this.Visible && rect.Intersects(this.Bounds))
                this.Visible = false;
        }

        public override void Draw(GameTime gameTime)
        {
            if (this.Visible)
                this.spriteBatch.Draw(this.texture, this.Bounds, Color.White);
        }
    }
}
