/*
 * Title scene: two logo images slide in from opposite screen edges while gamepads are polled to
 * claim player one and then player two, after which the menu is revealed. Show resets positions,
 * starts the music cue and hides the menu; Update moves the logos, runs both assignment steps
 * every frame and flips message blinking once per second; Hide stops the music. Assignment lives
 * in shared Player state, which AssignPlayerUno and AssignPlayerDos read and write, so it outlasts
 * this scene. The menu stays hidden and disabled while player one is unassigned or
 * PlayerTwoAssigned equals 1.
 */
using BlockFight.Core;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace BlockFight
{
    public class StartScene : GameScene
    {
        #region Fields
        protected SpriteBatch spriteBatch;
        protected readonly Texture2D openBlockTexture;
        protected readonly Texture2D openFightTexture;
        protected Vector2 openBlockPosition;
        protected Vector2 openFightPosition;
        /// <summary>
        /// Source rectangles used both for drawing and, for the block logo, as the width it starts
        /// off-screen by.
        /// </summary>
        protected Rectangle openBlockRect = new Rectangle(0, 0, 540, 130);
        protected Rectangle openFightRect = new Rectangle(0, 0, 350, 142);
        /// <summary>
        /// Accumulates frame time for the one-second blink of the message.
        /// </summary>
        protected TimeSpan elapsedTime = TimeSpan.Zero;

        protected AudioComponent audioComponent;
        protected Cue warriorMusic;
        #endregion

        #region Constructor Region
        public StartScene(Game game, SpriteFont smallFont,
            SpriteFont largeFont,
            Texture2D background,
            Texture2D openBlockTexture, Texture2D openFightTexture) :
            base(game)
        {

            this.openBlockTexture = openBlockTexture;
            this.openFightTexture = openFightTexture;

            // Create the components for this scene
            this.Components.Add(
                new ImageComponent(game, background, ImageComponent.DrawMode.Center));

            string[] menuItems =
                {
                    "One Player",
                    "Two Player",
                    "Xbox Live",
                    "Help",
                    "Quit"
                };

            // messageFont must be set here, before anything assigns Message, because the setter
            // measures text with it.
            this.messageFont = largeFont;

            this.menu = new TextMenuComponent(game, smallFont, largeFont);
            menu.SetMenuItems(menuItems);
            this.Components.Add(menu);
            this.spriteBatch = (SpriteBatch)
                this.Game.Services.GetService(typeof(SpriteBatch));

            this.audioComponent = (AudioComponent)
                this.Game.Services.GetService(typeof(AudioComponent));
        }
        #endregion

        public override void Update(GameTime gameTime)
        {
            // check if the fighters are in the right position, else move them

            if (animate)
            {
                // Starting at 1280 and moving 15 per frame while X is at least 440, the fight logo
                // stops at 425 after 57 frames.
                if (openFightPosition.X >= 440)
                {
                    openFightPosition.X -= 15.0f;
                }
                // Starting at -540, the block logo passes 332 after 59 frames and stops at 345;
                // only this logo ends the animation.
                if (openBlockPosition.X <= 332)
                {
                    openBlockPosition.X += 15.0f;
                    
                }
                else
                {
                    animate = false;
                }
            }

            // Both steps run every frame, even during the slide-in, so Start can be claimed before
            // the logos settle.
            AssignPlayerUno();
            AssignPlayerDos();
            

            this.elapsedTime += gameTime.ElapsedGameTime;
            if ( elapsedTime > TimeSpan.FromSeconds(1.0d) )
            {
                // Subtracting one second instead of zeroing keeps the overshoot, so the blink
                // period averages one second.
                this.elapsedTime -= TimeSpan.FromSeconds(1.0d);
                this.showMessage = !showMessage;
            }

            base.Update(gameTime);
        }

        private void DrawMessage()
        {
            this.spriteBatch.DrawString(
               this.messageFont, message,
               this.messageShadowPosition, Color.Black);
            this.spriteBatch.DrawString(
                this.messageFont, message,
                this.messagePosition, Color.Orange);
        }

        #region Message Property
        /// <summary>
        /// Starts true and is flipped by Update; Draw shows the message only when this is true and
        /// the text is not empty.
        /// </summary>
        private bool showMessage = true;
        private readonly SpriteFont messageFont;
        private Vector2 messagePosition;
        private Vector2 messageShadowPosition;
        private string message;
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                this.message = value;

                this.messagePosition = new Vector2();
                // Centres the text on a 1280-wide screen: a 400-pixel-wide message gets X 440.
                this.messagePosition.X =
                    (1280 -
                     this.messageFont.MeasureString(this.message).X) / 2;
                this.messagePosition.Y = 500;

                this.messageShadowPosition = this.messagePosition;
                // The shadow sits one pixel down and one left, drawn in black beneath the orange
                // text.
                this.messageShadowPosition.Y += 1;
                this.messageShadowPosition.X -= 1;
            }
        }
        #endregion

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime); // want the background first

            // Draw after the background since it can overlap.
            if (!String.IsNullOrEmpty(message) && showMessage)
            {
                DrawMessage(); 
            }

            // Logos are drawn after base.Draw, so they sit above the background and menu.
            this.spriteBatch.Draw(this.openBlockTexture, openBlockPosition, this.openBlockRect, Color.White);
            this.spriteBatch.Draw(this.openFightTexture, openFightPosition, this.openFightRect, Color.White);
        }

        protected TextMenuComponent menu;
        public override void Show()
        {
            this.warriorMusic = this.audioComponent.GetCue("Warrior");
            this.warriorMusic.Play();

            this.Message = "";
            this.animate = true;
            // Using the source width places the block logo fully off the left edge; the fight logo
            // starts at the right edge.
            this.openBlockPosition.X = -this.openBlockRect.Width;
            this.openBlockPosition.Y = 40;
            this.openFightPosition.X = 1280;
            this.openFightPosition.Y = 180;
            
            this.menu.Position = new Vector2(((1280 - menu.Width) / 2), 330);
            this.menu.Visible = false;
            this.menu.Enabled = false;
            base.Show();
           
        }

        public override void Hide()
        {
            // warriorMusic is assigned in Show, so Hide must only follow a Show.
            this.warriorMusic.Stop(AudioStopOptions.Immediate);
            base.Hide();
        }

        public int SelectedMenuIndex
        {
            get
            {
                return this.menu.SelectedIndex;
            }
        }


        private  bool animate = true;
        public void AssignPlayerUno()
        {
            // While player one is unassigned, the menu is hidden and the prompt reset every frame;
            // pads One to Four are checked in order without stopping, so if pads Two and Four both
            // press Start on one frame, Four wins.
            if (!Player.PlayerOneAssigned)
            {
                 PlayerIndex thePlayer;
                menu.Visible = false;
                menu.Enabled = false;
                Message = "Press Start";

                for (var i = 1; i <= 4; i++)
                {
                    
                    if (i == 1)
                        thePlayer = PlayerIndex.One;
                    else if (i == 2)
                        thePlayer = PlayerIndex.Two;
                    else if (i == 3)
                        thePlayer = PlayerIndex.Three;
                    else if (i == 4)
                        thePlayer = PlayerIndex.Four;
                    else
                        thePlayer= PlayerIndex.One;

                    GamePadState theState = GamePad.GetState(thePlayer);


                    if (theState.Buttons.Start == ButtonState.Pressed)
                    {
                        Player.PlayerUno = thePlayer;
                        Player.PlayerOneAssigned = true;
                      
                    }
                }


            }
        }

        public void AssignPlayerDos()
        {
            // PlayerTwoAssigned is a state number: 1 means waiting for a second pad, and this step
            // sets it to 2 once one is claimed.
            if (Player.PlayerTwoAssigned == 1)
            {
                menu.Visible = false;
                menu.Enabled = false;
                Message = "Player Two Press Start";
                PlayerIndex thePlayer;
                for (var i = 1; i <= 4; i++)
                {

                    if (i == 1)
                        thePlayer = PlayerIndex.One;
                    else if (i == 2)
                        thePlayer = PlayerIndex.Two;
                    else if (i == 3)
                        thePlayer = PlayerIndex.Three;
                    else if (i == 4)
                        thePlayer = PlayerIndex.Four;
                    else
                        thePlayer = PlayerIndex.One;

                    GamePadState theState = GamePad.GetState(thePlayer);


                    // The pad already held by player one is skipped, so the two players always get
                    // different pads.
                    if (thePlayer != Player.PlayerUno)
                    {
                        // Either Start or A claims player two; as with player one, a later pad on
                        // the same frame wins.
                        if (theState.Buttons.Start == ButtonState.Pressed || theState.Buttons.A == ButtonState.Pressed)
                        {
                            Player.PlayerDos = thePlayer;
                            Player.PlayerTwoAssigned = 2;

                        }
                    }
                }
            }
            else
            {
                // On the very frame AssignPlayerUno claims player one, this branch clears its
                // prompt and reveals the menu, unless a second player is awaited.
                if ( Player.PlayerOneAssigned  )
                {
                    Message = "";
                    menu.Visible = true;
                    menu.Enabled = true;
                }

            }

        }
    }
}
