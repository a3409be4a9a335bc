/*
 * Scenes start hidden and disabled, and Show and Hide switch both flags together, so the game
 * updates and draws a scene only while it is shown. Its children live in the scene's own list
 * rather than the game's, so the scene initializes them once and passes Update to enabled children
 * and Draw to visible drawable ones.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace BlockFight.Core
{
    /// <summary>
    /// A scene: child components that are updated and drawn only while the scene is shown.
    /// </summary>
    public class GameScene : DrawableGameComponent
    {
        public GameScene(Game game)
            : base(game)
        {
            this.Visible = false;
            this.Enabled = false;
        }

        public List<GameComponent> Components { get; } = new List<GameComponent>();

        public virtual void Show()
        {
            this.Visible = true;
            this.Enabled = true;
        }

        public virtual void Hide()
        {
            this.Visible = false;
            this.Enabled = false;
        }

        public override void Initialize()
        {
            this.Components.ForEach(component => component.Initialize());
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            foreach (GameComponent component in this.Components)
            {
                if (component.Enabled)
                    component.Update(gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameComponent component in this.Components)
            {
                // Plain GameComponents in the list are updated but never drawn.
                if (component is DrawableGameComponent drawable && drawable.Visible)
                    drawable.Draw(gameTime);
            }
        }
    }
}
