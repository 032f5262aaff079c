using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using EvsaVex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BeachBubbles.Tests
{
    // One Game1 for all tests, run under the display. Frames go through Game1's own Update and Draw,
    // keys through MonoGame's own keyboard state, the mouse through the X server.
    public class GameFixture : IDisposable
    {
        public readonly Game1 Game;
        /// <summary>
        /// a folder per process, so two test runs never share saves
        /// </summary>
        public readonly string SaveRoot = Path.Combine(Path.GetTempPath(), "BeachBubblesTests" + Environment.ProcessId);
        TimeSpan total;
        IntPtr display;

        public GameFixture()
        {
            // set before Game1 is built, so its saves go under SaveRoot, where Saves looks and
            // Dispose deletes
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
            Game = new Game1();
            // one real frame through MonoGame before the tests call Update and Draw by hand
            Game.RunOneFrame();
        }

        public GameEngineClass Engine
        {
            get { return Game.Engine; }
        }

        public string Saves
        {
            get { return Path.Combine(SaveRoot, "SavedGames", "BeachBubbles", "Levels"); }
        }

        // a new engine on the splash screen, as Game1.Initialize and LoadContent make it
        public void Restart()
        {
            Call("Initialize");
            total = TimeSpan.FromSeconds(2);
        }

        public void Frame(params Keys[] keys)
        {
            // about 16.7 ms, one frame at 60 fps
            Frame(1000 / 60f, keys);
        }

        // the keys that MonoGame's keyboard state reports as down
        public void Hold(params Keys[] keys)
        {
            // SetKeys is not public in MonoGame, and each call replaces the whole set, so Hold()
            // with no keys releases everything
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new List<Keys>(keys) });
        }

        public void Frame(float ms, params Keys[] keys)
        {
            Hold(keys);
            ((Delegate)typeof(Game).Assembly.GetType("Sdl").GetField("PumpEvents").GetValue(null)).DynamicInvoke();
            TimeSpan elapsed = TimeSpan.FromMilliseconds(ms);
            // total only grows, so TotalGameTime keeps rising across frames until Restart
            total += elapsed;
            GameTime time = new GameTime(total, elapsed);
            Call("Update", time);
            Call("Draw", time);
        }

        // press and release a key, a frame each
        public void Tap(params Keys[] keys)
        {
            // a pressed frame and then a released frame, so code that waits for a fresh press sees
            // exactly one
            Frame(keys);
            Frame();
        }

        // splash screen, Enter, and the frames the storage device takes
        public void ToMainMenu()
        {
            Restart();
            Tap(Keys.Enter);
            for (int i = 0; i < 10; i++)
                Frame();
        }

        // Play, then World n on the level select screen
        public void PlayWorld(int world)
        {
            ToMainMenu();
            Tap(Keys.Enter);
            Frame(200);
            Frame();
            // one Right for each world after the first
            for (int i = 1; i < world; i++)
                Tap(Keys.Right);
            Tap(Keys.Enter);
        }

        public Color Pixel(int x, int y)
        {
            Color[] data = new Color[1];
            // reads the back buffer that the last Frame drew
            Game.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), data, 0, 1);
            return data[0];
        }

        // left click at a point of the window, a frame pressed and a frame released
        public void Click(int x, int y)
        {
            // the X display is opened on the first click and kept open
            if (display == IntPtr.Zero)
                display = XOpenDisplay(IntPtr.Zero);
            Mouse.SetPosition(x, y);
            // button 1 is the left button, and XSync sends the event before the frame that should
            // see it
            XTestFakeButtonEvent(display, 1, true, UIntPtr.Zero);
            XSync(display, false);
            Frame();
            XTestFakeButtonEvent(display, 1, false, UIntPtr.Zero);
            XSync(display, false);
            Frame();
        }

        void Call(string method, params object[] args)
        {
            // Initialize, Update and Draw are protected in Game, so they are called by reflection
            typeof(Game1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, args);
        }

        public void Dispose()
        {
            Game.Dispose();
            if (Directory.Exists(SaveRoot))
                Directory.Delete(SaveRoot, true);
        }

        [DllImport("libX11.so.6")]
        static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport("libX11.so.6")]
        static extern int XSync(IntPtr display, bool discard);

        [DllImport("libXtst.so.6")]
        static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, UIntPtr delay);
    }

    /// <summary>
    /// every class in the "Game" collection shares one GameFixture, and xUnit runs them one after
    /// another
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
