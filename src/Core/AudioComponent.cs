using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace BlockFight.Core
{
    /// <summary>
    /// The XACT engine, wave bank and sound bank: hands out cues and updates the engine each frame.
    /// </summary>
    public class AudioComponent : GameComponent
    {
        private AudioEngine audioEngine;
        private WaveBank waveBank;
        private SoundBank soundBank;

        public AudioComponent(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            this.audioEngine = new AudioEngine("Content/Audio/BlockFight.xgs");
            this.waveBank = new WaveBank(this.audioEngine, "Content/Audio/BlockFight.xwb");
            this.soundBank = new SoundBank(this.audioEngine, "Content/Audio/BlockFight.xsb");
        }

        public Cue GetCue(string name)
        {
            return this.soundBank.GetCue(name);
        }

        public override void Update(GameTime gameTime)
        {
            this.audioEngine.Update();
        }
    }
}
