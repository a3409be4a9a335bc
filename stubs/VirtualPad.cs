// Stand-in for a gamepad, for the tests: an SDL virtual game controller in the game's own process.
// Make it only once the game has started SDL.
using System;
using System.Runtime.InteropServices;

namespace BlockFight.Stubs
{
    public sealed class VirtualPad
    {
        public const int A = 0, Back = 4, Start = 6, DPadUp = 11, DPadDown = 12;
        private const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int index);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int index);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern void SDL_JoystickUpdate();

        private readonly int index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
        private readonly IntPtr joystick;

        public VirtualPad()
        {
            this.joystick = SDL_JoystickOpen(this.index);
        }

        public void Set(int button, bool down)
        {
            SDL_JoystickSetVirtualButton(this.joystick, button, (byte)(down ? 1 : 0));
            // The game reads the new state at once, not only after its next event poll.
            SDL_JoystickUpdate();
        }

        // The game sees the pad gone at its next event poll; unplug the last attached first.
        public void Detach()
        {
            SDL_JoystickDetachVirtual(this.index);
        }
    }
}
