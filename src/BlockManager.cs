/*
 * Builds and drives a wall of Block components on a 32-pixel grid laid out from a start point.
 * Initialize fetches the audio service, rebuilds the list and initializes each block; Update, Draw
 * and CheckForCollisions then pass the call on to every block in list order. AllBlocks returns the
 * live list itself, so callers see and can change the same blocks the manager updates and draws.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace BlockFight
{
    public class BlockManager : DrawableGameComponent
    {
        protected List< Block> blocks;
        protected Texture2D blockTexture;

        protected BlockFight.Core.AudioComponent audioComponent;

        protected Vector2 start;
        protected float startX, startY;

        public BlockManager(Game game,ref Texture2D theTexture,Vector2 theStart)
            : base(game)
        {
            this.blockTexture = theTexture;
           

            this.blocks = new List<Block>();
            // Only the coordinates are kept; the grid is laid out from them when Initialize runs.
            this.startX = theStart.X;
            this.startY = theStart.Y;

        }

        

        public override void Initialize()
        {
            this.audioComponent = (BlockFight.Core.AudioComponent)
                this.Game.Services.GetService(typeof(BlockFight.Core.AudioComponent));

            // Clearing first means a repeated Initialize rebuilds the wall instead of appending a
            // second set.
            this.blocks.Clear();
            AddNewBlocks();



            for (int i = 0; i < this.blocks.Count; i++)
            {
                this.blocks[i].Initialize();
            }

            base.Initialize();
        }

        public List<Block> AllBlocks
        {
            get
            {
                return this.blocks;
            }
        }

        private void AddNewBlocks()
        {

            // The bound is inclusive, so there are three columns: startX, startX+32 and startX+64.
            for (float x = this.startX; x <= startX+ 64; x += 32)
            {


                // Rows stop at a fixed bottom: startY 600 gives y 600, 632 and 664, so three rows
                // and nine blocks; a startY of 680 or more gives none.
                for (float y = this.startY; y < 680; y += 32)
                {
                    Block b = new Block(Game, ref blockTexture, new Vector2(x, y) ) ;
                    b.Initialize();
                    this.blocks.Add(b);
                    // Index is the block's position in the list, which holds while blocks are only
                    // appended.
                    b.Index = blocks.Count - 1;
                    
                  
                }
            }


            

        }


        public override void Update(GameTime gameTime)
        {
            for (int i = 0; i < this.blocks.Count; i++)
            {
                this.blocks[i].Update(gameTime);
            }

            base.Update(gameTime);
        }



        /// <summary>
        /// Each block tests the rectangle itself; the manager reports nothing back about hits.
        /// </summary>
        public void CheckForCollisions(Rectangle rect)
        {
            for (int i = 0; i < this.blocks.Count; i++)
            {

                this.blocks[i].CheckCollision(rect);
            }
        }
        


        public override void Draw(GameTime gameTime)
        {
            for (int i = 0; i < this.blocks.Count; i++)
            {

                this.blocks[i].Draw(gameTime);
            }

            base.Draw(gameTime);
        }
    }
}
