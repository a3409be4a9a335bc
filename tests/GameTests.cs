/*
 * Each test queues actions by update number with At or Tap. Run then adds a Script component that
 * counts the game's updates, performs the actions due on each one and exits the game at the last,
 * so every assertion runs inside the game loop. Player's static fields outlive a test, so the
 * constructor resets them, and Dispose detaches the pads in reverse order. Private StartScene
 * state is read by reflection through Field.
 */
using BlockFight.Core;
using BlockFight.Stubs;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace BlockFight.Tests
{
    /// <summary>
    /// Each test runs BlockFightGame with Game.Run and two virtual pads, attached in order as
    /// PlayerIndex One and Two, and acts at given updates until the game exits.
    /// </summary>
    public class GameTests : IDisposable
    {
        private const int Down = VirtualPad.DPadDown;
        private readonly BlockFightGame game = new BlockFightGame();
        private readonly VirtualPad[] pads = { new VirtualPad(), new VirtualPad() };
        private readonly List<(int Frame, Action Act)> steps = new List<(int, Action)>();
        private int frame;

        public GameTests()
        {
            Player.PlayerOneAssigned = false;
            Player.PlayerTwoAssigned = 0;
        }

        // The game is not disposed: MonoGame cannot start OpenAL again in the same process.
        public void Dispose()
        {
            this.pads[1].Detach();
            this.pads[0].Detach();
        }

        private StartScene Title => this.game.startScene;
        private TextMenuComponent Menu => Field<TextMenuComponent>("menu");

        /// <summary>
        /// A field name that StartScene lacks makes GetField return null, and the test then fails
        /// with a NullReferenceException.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(StartScene)
            .GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Title);

        private void At(int frame, Action act) => this.steps.Add((frame, act));

        private void Tap(int pad, int button, int frame)
        {
            At(frame, () => this.pads[pad].Set(button, true));
            // Three updates give the game time to see the press, and taps five updates apart never
            // overlap: a tap at 10 releases at 13.
            At(frame + 3, () => this.pads[pad].Set(button, false));
        }

        // Pad 0 claims player one with Start at update 5, then taps the buttons five updates apart.
        private void ClaimAndTap(params int[] buttons)
        {
            Tap(0, VirtualPad.Start, 5);
            for (int i = 0; i < buttons.Length; i++)
                Tap(0, buttons[i], 10 + 5 * i);
        }

        private void Run(int frames)
        {
            // Added before Run so the game initializes and updates it along with its own
            // components; Run returns only after Exit.
            this.game.Components.Add(new Script(this, frames));
            this.game.Run();
        }

        private sealed class Script : GameComponent
        {
            private readonly GameTests test;
            private readonly int last;

            public Script(GameTests test, int last) : base(test.game)
            {
                this.test = test;
                this.last = last;
            }

            public override void Update(GameTime gameTime)
            {
                // Steps due at the same update run in the order they were queued.
                int frame = ++this.test.frame;
                this.test.steps.FindAll(step => step.Frame == frame).ForEach(step => step.Act());
                if (frame == this.last)
                    this.Game.Exit();
            }
        }

        [Fact]
        public void TitleSlidesTheLogosInPlaysWarriorAndBlinksPressStart()
        {
            At(2, () => Assert.True(Field<Cue>("warriorMusic").IsPlaying));
            At(30, () =>
            {
                Assert.Equal("Press Start", this.Title.Message);
                Assert.True(Field<bool>("showMessage"));
            });
            At(70, () =>
            {
                Assert.False(Field<bool>("showMessage"));
                Assert.Equal(345, Field<Vector2>("openBlockPosition").X);
                Assert.Equal(425, Field<Vector2>("openFightPosition").X);
            });
            Run(70);
        }

        [Fact]
        public void StartOnAnyPadClaimsPlayerOneAndShowsTheMenu()
        {
            At(4, () => Assert.False(this.Menu.Visible));
            Tap(1, VirtualPad.Start, 5);
            At(10, () =>
            {
                Assert.True(Player.PlayerOneAssigned);
                Assert.Equal(PlayerIndex.Two, Player.PlayerUno);
                Assert.Equal("", this.Title.Message);
                Assert.True(this.Menu.Visible);
                // The menu is centred across the 1280-pixel width at y 330.
                Assert.Equal(new Vector2((1280 - this.Menu.Width) / 2, 330), this.Menu.Position);
            });
            Run(10);
        }

        [Fact]
        public void OnlyPlayerOnesPadMovesTheMenu()
        {
            Tap(1, VirtualPad.Start, 5);
            Tap(1, Down, 10);
            // Pad 0 is not player one here, so only pad 1's Down at 10 moves the selection, to 1.
            Tap(0, Down, 15);
            At(20, () => Assert.Equal(1, this.Title.SelectedMenuIndex));
            Tap(1, VirtualPad.DPadUp, 20);
            At(25, () => Assert.Equal(0, this.Title.SelectedMenuIndex));
            Run(25);
        }

        [Fact]
        public void QuitClosesTheGame()
        {
            ClaimAndTap(Down, Down, Down, Down, VirtualPad.A);
            Run(200);
            Assert.Equal(4, this.Title.SelectedMenuIndex);
            // Four Downs from 0 select index 4, and ending before update 200 shows that the game
            // exited on its own.
            Assert.True(this.frame < 200);
        }

        [Fact]
        public void OnePlayerHidesTheTitleAndShowsTheBlockWall()
        {
            ClaimAndTap(VirtualPad.A);
            At(15, () =>
            {
                Assert.False(this.Title.Visible);
                Assert.False(Field<Cue>("warriorMusic").IsPlaying);
                Assert.True(this.game.playScene.Visible);
                // Three columns 32 apart from x 100, each with 20 rows 32 apart from y 40, listed
                // column by column: 60 blocks.
                var wall = new[] { 100, 132, 164 }.SelectMany(x => Enumerable.Range(0, 20)
                    .Select(row => new Rectangle(x, 40 + 32 * row, 32, 32)));
                Assert.Equal(wall, this.game.blockManager.AllBlocks.Select(block => block.Bounds));
            });
            Run(15);
        }

        [Fact]
        public void TwoPlayerPassesOverPlayerOnesPadAndAsksAgainAfterBack()
        {
            // Pad 0 chooses Two Player at update 15, then its A at 20 must not claim player two.
            ClaimAndTap(Down, VirtualPad.A, VirtualPad.A);
            At(25, () =>
            {
                Assert.Equal(1, Player.PlayerTwoAssigned);
                Assert.Equal("Player Two Press Start", this.Title.Message);
                Assert.False(this.Menu.Visible);
            });
            // Pad 1's A claims player two, and the title then opens play by itself.
            Tap(1, VirtualPad.A, 25);
            At(30, () =>
            {
                Assert.Equal(PlayerIndex.Two, Player.PlayerDos);
                Assert.True(this.game.playScene.Visible);
            });
            // Back resets player two to 0 and returns to the title, where the selection is still
            // Two Player, so pad 0's A at 35 asks for player two again.
            Tap(0, VirtualPad.Back, 30);
            Tap(0, VirtualPad.A, 35);
            At(40, () => Assert.Equal("Player Two Press Start", this.Title.Message));
            Run(40);
        }

        [Fact]
        public void CheckForCollisionsKnocksOutExactlyTheOverlappedBlocks()
        {
            At(2, () =>
            {
                BlockManager wall = this.game.blockManager;
                // This rectangle spans x 120 to 140 and y 60 to 80, overlapping the blocks at x
                // 100 and 132 in the rows at y 40 and 72: four blocks.
                Rectangle rect = new Rectangle(120, 60, 20, 20);
                wall.CheckForCollisions(rect);
                // A rectangle that only touches the right edge of the wall hits nothing.
                wall.CheckForCollisions(new Rectangle(196, 40, 10, 640));
                Assert.Equal(4, wall.AllBlocks.Count(block => !block.Visible));
                Assert.All(wall.AllBlocks, block => Assert.Equal(!block.Bounds.Intersects(rect), block.Visible));
                // Initializing the manager again shows all 60 blocks.
                wall.Initialize();
                Assert.Equal(60, wall.AllBlocks.Count(block => block.Visible));
            });
            Run(2);
        }

        [Fact]
        public void BackLeavesThePlaySceneForTheTitleAndItsMusic()
        {
            // A at 10 opens play, and Back at 15 returns to the title.
            ClaimAndTap(VirtualPad.A, VirtualPad.Back);
            At(20, () =>
            {
                Assert.Same(this.Title, this.game.activeScene);
                Assert.True(this.Title.Visible && !this.game.playScene.Visible);
                Assert.True(Field<Cue>("warriorMusic").IsPlaying);
            });
            Run(20);
        }

        [Fact]
        public void HelpShowsItsSceneAndBackLeavesIt()
        {
            // Three Downs select Help, A at 25 opens it and Back at 30 closes it.
            ClaimAndTap(Down, Down, Down, VirtualPad.A, VirtualPad.Back);
            At(30, () => Assert.True(this.game.helpScene.Visible && !this.Title.Visible));
            At(35, () => Assert.True(this.Title.Visible && !this.game.helpScene.Visible));
            Run(35);
        }

        [Fact]
        public void XboxLiveSignsNobodyInAndKeepsTheTitleMenu()
        {
            // A at 20 on index 2 only calls SignIn, which signs nobody in, so the title stays.
            ClaimAndTap(Down, Down, VirtualPad.A);
            At(25, () =>
            {
                Assert.Same(this.Title, this.game.activeScene);
                Assert.True(this.Menu.Visible);
                Assert.Equal(2, this.Title.SelectedMenuIndex);
            });
            Run(25);
        }
    }
}
