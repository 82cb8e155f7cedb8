using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

// MonoGame keeps the thread of the first game as its UI thread, so every test runs on one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

namespace DrawGeometryPrimitives2D.Tests
{
    /// <summary>
    /// Runs Game1 as Program does, reads what each frame shows and after each frame feeds one
    /// input through SDL. Games are left undisposed: disposing one crashes the next.
    /// </summary>
    public class Game1Tests
    {
        const string SDL = "libSDL2-2.0.so.0";
        [DllImport(SDL)] static extern int SDL_PushEvent(byte[] sdlEvent);
        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        const int Space = 32, SpaceScancode = 44, Escape = 27, EscapeScancode = 41, B = 98, BScancode = 5;
        const int ButtonA = 0, ButtonB = 1, ButtonBack = 4;
        const int KeyDown = 0x300, KeyUp = 0x301;

        // Grid point (gx, gy) is back-buffer pixel (gx + 150, gy + 15). Each point lies on one shape only.
        static readonly (string Name, int X, int Y)[] Marks =
        {
            ("line", 0, 225), ("triangle", 225, 150), ("quad", 325, 100),
            ("pentagon", 337, 225), ("hexagon", 275, 275), ("octagon", 325, 325),
        };
        static readonly string[] Order = { "triangle", "quad", "pentagon", "hexagon", "octagon", "line" };

        static IntPtr pad;
        // Held so that no finished game is finalized, which would dispose it under the next one.
        static readonly List<Game1> games = new List<Game1>();

        class Driver : DrawableGameComponent
        {
            readonly Action[] inputs;
            public readonly List<Color[]> Frames = new List<Color[]>();

            public Driver(Game game, Action[] inputs) : base(game) { this.inputs = inputs; }

            // Runs after Game1 has drawn; an input fed here shows in the next frame.
            public override void Draw(GameTime gameTime)
            {
                var frame = new Color[GraphicsDevice.PresentationParameters.BackBufferWidth *
                    GraphicsDevice.PresentationParameters.BackBufferHeight];
                GraphicsDevice.GetBackBufferData(frame);
                Frames.Add(frame);
                if (Frames.Count > inputs.Length)
                    Game.Exit();
                else
                    inputs[Frames.Count - 1]();
            }
        }

        static List<Color[]> Run(Game1 game, IEnumerable<Action> inputs)
        {
            games.Add(game);
            var driver = new Driver(game, inputs.ToArray());
            game.Components.Add(driver);
            game.Run();
            return driver.Frames;
        }

        static Action Key(int type, int sym, int scancode) => () =>
        {
            var sdlEvent = new byte[56];
            BitConverter.GetBytes(type).CopyTo(sdlEvent, 0);
            sdlEvent[12] = (byte)(type == KeyDown ? 1 : 0);
            BitConverter.GetBytes(scancode).CopyTo(sdlEvent, 16);
            BitConverter.GetBytes(sym).CopyTo(sdlEvent, 20);
            SDL_PushEvent(sdlEvent);
        };

        static Action[] KeyPress(int sym, int scancode) => new[] { Key(KeyDown, sym, scancode), Key(KeyUp, sym, scancode) };

        static Action Button(int button, byte value) => () => SDL_JoystickSetVirtualButton(pad, button, value);

        static Action[] ButtonPress(int button) => new[] { Button(button, 1), Button(button, 0) };

        static Game1 NewGameWithPad()
        {
            var game = new Game1();
            if (pad == IntPtr.Zero)
                pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            return game;
        }

        static bool White(Color[] frame, int gx, int gy)
        {
            for (int x = gx + 148; x <= gx + 152; x++)
                for (int y = gy + 13; y <= gy + 17; y++)
                    if (frame[y * 800 + x] == Color.White)
                        return true;
            return false;
        }

        static string Shape(Color[] frame) =>
            string.Join("+", Marks.Where(m => White(frame, m.X, m.Y)).Select(m => m.Name));

        // Holds the first press over three frames, then presses another input, then steps through
        // the rest: each input is followed by the shape the next frame shows.
        static void StepsThroughShapes(Game1 game, Action[] next, Action[] other)
        {
            var inputs = new List<Action> { next[0], () => { }, () => { }, next[1] };
            inputs.AddRange(other);
            var expected = Enumerable.Repeat(Order[0], inputs.Count).ToList();
            foreach (var shape in Order.Skip(1))
            {
                inputs.AddRange(next);
                expected.AddRange(new[] { shape, shape });
            }
            var frames = Run(game, inputs);
            Assert.Equal("line", Shape(frames[0]));
            Assert.Equal(expected, frames.Skip(1).Select(Shape));
        }

        // Holds an exit input over twenty frames, releasing it when the game has ended, which must
        // be well before them.
        static void ExitsOn(Game1 game, Action[] exit)
        {
            var frames = Run(game, new[] { exit[0] }.Concat(Enumerable.Repeat<Action>(() => { }, 20)));
            exit[1]();
            Assert.True(frames.Count < 5);
        }

        [Fact]
        public void StartShowsTheLineStripInWhiteOnCornflowerBlue()
        {
            var frame = Run(new Game1(), new Action[0])[0];
            Assert.Equal(Color.CornflowerBlue, frame[0]);
            Assert.Equal("line", Shape(frame));
            Assert.True(White(frame, 0, 0) && White(frame, 0, 450) && White(frame, 450, 0) && White(frame, 450, 450));
            for (int y = 0; y < 480; y++)
                for (int x = 0; x < 800; x++)
                    if (x < 148 || x > 602 || y < 13 || y > 467)
                        Assert.NotEqual(Color.White, frame[y * 800 + x]);
        }

        [Fact]
        public void SpaceStepsToTheNextShapeOncePerPress()
        {
            StepsThroughShapes(new Game1(), KeyPress(Space, SpaceScancode), KeyPress(B, BScancode));
        }

        [Fact]
        public void GamePadAStepsToTheNextShapeOncePerPress()
        {
            StepsThroughShapes(NewGameWithPad(), ButtonPress(ButtonA), ButtonPress(ButtonB));
        }

        [Fact]
        public void EscapeExits()
        {
            ExitsOn(new Game1(), KeyPress(Escape, EscapeScancode));
        }

        [Fact]
        public void GamePadBackExits()
        {
            ExitsOn(NewGameWithPad(), ButtonPress(ButtonBack));
        }
    }
}
