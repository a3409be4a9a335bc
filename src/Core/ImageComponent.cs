/*
 * Takes the SpriteBatch from the services when it is built, so the batch must be registered first,
 * and draws inside the batch the game opens.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BlockFight.Core
{
    /// <summary>
    /// Draws a texture centred on the screen.
    /// </summary>
    public class ImageComponent : DrawableGameComponent
    {
        public enum DrawMode { Center }

        protected readonly Texture2D texture;
        protected readonly SpriteBatch spriteBatch;

        public ImageComponent(Game game, Texture2D texture, DrawMode drawMode)
            : base(game)
        {
            this.texture = texture;
            this.spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
        }

        public override void Draw(GameTime gameTime)
        {
            Rectangle screen = this.GraphicsDevice.Viewport.Bounds;
            this.spriteBatch.Draw(this.texture,
                (screen.Size - this.texture.Bounds.Size).ToVector2() / 2, Color.White);
        }
    }
}
