/*
 * Sets up a 1280 by 720 window, and in Initialize registers the SpriteBatch and AudioComponent as
 * services before building the scenes that look them up, then starts on the title. Each Update
 * reads player one's pad and acts only on buttons that went from released to pressed since the
 * previous update. Off the title, Back returns to it; on the title, a claimed player two starts
 * play, or else A acts on the selected menu item. Draw opens one SpriteBatch batch around all
 * component drawing, so components draw on the shared batch without a Begin or End of their own.
 */
using BlockFight.Core;
using BlockFight.Stubs;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BlockFight
{
    /// <summary>
    /// Registers the services, makes the scenes and switches between them from the title menu.
    /// </summary>
    public class BlockFightGame : Game
    {
        private SpriteBatch spriteBatch;
        internal StartScene startScene;
        internal GameScene playScene, helpScene, activeScene;
        internal BlockManager blockManager;
        /// <summary>
        /// Player one's pad state from the previous update, used for the press checks.
        /// </summary>
        private GamePadState oldPadState;

        public BlockFightGame()
        {
            new GraphicsDeviceManager(this) { PreferredBackBufferWidth = 1280, PreferredBackBufferHeight = 720 };
            this.Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            this.spriteBatch = new SpriteBatch(this.GraphicsDevice);
            // Registered before any scene or ImageComponent is built, since ImageComponent's
            // constructor fetches it from the services.
            this.Services.AddService(typeof(SpriteBatch), this.spriteBatch);
            AudioComponent audioComponent = new AudioComponent(this);
            this.Services.AddService(typeof(AudioComponent), audioComponent);
            this.Components.Add(audioComponent);

            this.startScene = new StartScene(this, this.Content.Load<SpriteFont>("SmallFont"),
                this.Content.Load<SpriteFont>("LargeFont"), this.Content.Load<Texture2D>("Background"),
                this.Content.Load<Texture2D>("BlockLogo"), this.Content.Load<Texture2D>("FightLogo"));
            Texture2D blockTexture = this.Content.Load<Texture2D>("Block");
            this.blockManager = new BlockManager(this, ref blockTexture, new Vector2(100, 40));
            this.playScene = new GameScene(this);
            // The manager is a child of the play scene rather than of Components, so it updates
            // and draws only while that scene is shown.
            this.playScene.Components.Add(this.blockManager);
            this.helpScene = new GameScene(this);
            this.helpScene.Components.Add(new ImageComponent(this,
                this.Content.Load<Texture2D>("Help"), ImageComponent.DrawMode.Center));
            this.Components.Add(this.startScene);
            this.Components.Add(this.playScene);
            this.Components.Add(this.helpScene);

            // The scenes and their children are initialized here, before the title is shown.
            base.Initialize();
            this.activeScene = this.startScene;
            this.startScene.Show();
        }

        protected override void Update(GameTime gameTime)
        {
            GamePadState padState = GamePad.GetState(Player.PlayerUno);
            if (this.activeScene != this.startScene)
            {
                if (padState.Buttons.Back == ButtonState.Pressed && this.oldPadState.Buttons.Back == ButtonState.Released)
                {
                    // The game is over for player two too: Two Player asks for a pad again.
                    Player.PlayerTwoAssigned = 0;
                    ShowScene(this.startScene);
                }
            }
            else if (Player.PlayerTwoAssigned == 2)
                ShowScene(this.playScene);
            // The menu is shown only while player one is in and player two isn't being waited for.
            else if (Player.PlayerOneAssigned && Player.PlayerTwoAssigned != 1
                && padState.Buttons.A == ButtonState.Pressed && this.oldPadState.Buttons.A == ButtonState.Released)
            {
                switch (this.startScene.SelectedMenuIndex)
                {
                    case 0: ShowScene(this.playScene); break;
                    // State 1 only makes the title wait; the branch above opens play once player
                    // two has been claimed.
                    case 1: Player.PlayerTwoAssigned = 1; break;
                    // Online play needs a signed-in gamer; with none the title stays.
                    case 2: XboxLive.SignIn(Player.PlayerUno); break;
                    case 3: ShowScene(this.helpScene); break;
                    case 4: Exit(); break;
                }
            }
            // Saved after the checks, so a held button counts only once.
            this.oldPadState = padState;
            base.Update(gameTime);
        }

        private void ShowScene(GameScene scene)
        {
            this.activeScene.Hide();
            this.activeScene = scene;
            scene.Show();
        }

        protected override void Draw(GameTime gameTime)
        {
            this.GraphicsDevice.Clear(Color.Black);
            this.spriteBatch.Begin();
            base.Draw(gameTime);
            this.spriteBatch.End();
        }
    }
}
