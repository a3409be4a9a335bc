/*
 * SetMenuItems must run before the first Update or Draw, since both read the item array. Update
 * moves the selection one step for each fresh DPad press on player one's pad, wrapping at both
 * ends. Draw stacks the items downward from Position, each centred within Width.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BlockFight.Core
{
    /// <summary>
    /// A text menu, one item a line: player one's DPad moves the selection, drawn in the large font.
    /// </summary>
    public class TextMenuComponent : DrawableGameComponent
    {
        private readonly SpriteFont regularFont, selectedFont;
        private readonly SpriteBatch spriteBatch;
        private string[] menuItems;
        /// <summary>
        /// The previous state, so a held DPad button moves the selection only once.
        /// </summary>
        private GamePadState oldState;

        public TextMenuComponent(Game game, SpriteFont regularFont, SpriteFont selectedFont)
            : base(game)
        {
            this.regularFont = regularFont;
            this.selectedFont = selectedFont;
            this.spriteBatch = (SpriteBatch)game.Services.GetService(typeof(SpriteBatch));
        }

        public Vector2 Position { get; set; }
        public int SelectedIndex { get; private set; }
        // Width of the widest item in the large font.
        public int Width { get; private set; }

        public void SetMenuItems(string[] items)
        {
            this.menuItems = items;
            foreach (string item in items)
            {
                // Width only grows, so a later, shorter list keeps the old width.
                this.Width = MathHelper.Max(this.Width, (int)this.selectedFont.MeasureString(item).X);
            }
        }

        public override void Update(GameTime gameTime)
        {
            GamePadState state = GamePad.GetState(Player.PlayerUno);
            // At least one item is needed: with none, count is zero and the modulo below throws.
            int count = this.menuItems.Length;
            if (state.DPad.Down == ButtonState.Pressed && this.oldState.DPad.Down == ButtonState.Released)
                this.SelectedIndex = (this.SelectedIndex + 1) % count;
            if (state.DPad.Up == ButtonState.Pressed && this.oldState.DPad.Up == ButtonState.Released)
                this.SelectedIndex = (this.SelectedIndex + count - 1) % count;
            this.oldState = state;
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 position = this.Position;
            for (int i = 0; i < this.menuItems.Length; i++)
            {
                SpriteFont font = i == this.SelectedIndex ? this.selectedFont : this.regularFont;
                // With Width 300 and an item 200 wide, the item starts 50 to the right of
                // Position.X.
                position.X = this.Position.X + (this.Width - font.MeasureString(this.menuItems[i]).X) / 2;
                this.spriteBatch.DrawString(font, this.menuItems[i], position,
                    i == this.SelectedIndex ? Color.Orange : Color.White);
                position.Y += font.LineSpacing;
            }
        }
    }
}
