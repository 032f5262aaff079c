/*
 * Tests run the game through a shared fixture. Each one puts it into a known state first, either
 * with Restart and Frame or with ToMainMenu, then sends key taps. It then checks engine fields,
 * the saved file, the menu texts, pixels sampled from the screen and which sound track is playing.
 */
using System.IO;
using EvsaVex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BeachBubbles.Tests
{
    /// <summary>
    /// Test classes in the same xUnit collection don't run in parallel, so two tests never drive
    /// this one game instance at the same time.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture game;

        public StartTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void StartsOnTheSplashScreenWithItsContentLoaded()
        {
            game.Restart();
            game.Frame();
            GameEngineClass engine = game.Engine;
            Assert.False(engine.GameMode || engine.LevelEditorMode);
            Assert.Empty(engine.Menu.Buttons.Button_Texts);
            Assert.Equal(14, engine._Textures_Tiles.Length);
            // The "00" format pads the index, so index 3 expects "imgs/tiles/tile03" and index 13
            // expects "imgs/tiles/tile13".
            for (int i = 0; i < 14; i++)
                Assert.Equal("imgs/tiles/tile" + i.ToString("00"), engine._Textures_Tiles[i].Name);
            Assert.NotNull(engine.Handler_Font.DebugFontExtraLarge);
            Assert.NotNull(engine.Handler_Sound.EffectSystem.Bubble);
            Assert.Equal(new Color(40, 120, 200), game.Pixel(100, 100)); // menuscreen behind "Press A TO START"
        }

        [Fact]
        public void EnterOnTheSplashScreenOpensTheSaveAndShowsTheMainMenu()
        {
            game.ToMainMenu();
            Assert.Equal(2, game.Engine.Handler_Storage_Device.GotDevice);
            Assert.True(File.Exists(Path.Combine(game.Saves, "gamesave.sav")));
            Assert.Equal(new[] { "Play", "Gallery", "Purchase", "Credits", "Exit" }, game.Engine.Menu.Buttons.Button_Texts);

            game.Engine.Handler_Player_Saving_And_Loading.LoadLevel("gamesave.sav", null); // saving disabled
            Assert.False(game.Engine.Menu.WorldsCompleted[0]);
        }

        [Fact]
        public void MainMenuShowsCreditsRefusesPurchaseAndExits()
        {
            game.ToMainMenu();
            // Three Down taps move the selection from "Play" to index 3, which is "Credits".
            for (int i = 0; i < 3; i++)
                game.Tap(Keys.Down);
            game.Tap(Keys.Enter);
            Assert.Equal(new Color(20, 20, 60), game.Pixel(100, 100));

            game.Tap(Keys.A);
            // After leaving the credits screen with A, one Up tap selects "Purchase".
            game.Tap(Keys.Up);
            game.Tap(Keys.Enter);
            MessageBoxClass message = game.Engine.Handler_Message;
            Assert.True(message.Is_Showing_Msg);
            Assert.Equal("Error", message.Title);
            Assert.Equal(new Color(40, 48, 128), game.Pixel(420, 500)); // the continue box, not the confirm box
            game.Tap(Keys.Enter);
            Assert.False(message.Is_Showing_Msg);

            bool exiting = false;
            // Cancelling the exit keeps the shared game running for later tests while still
            // recording that an exit was requested.
            System.EventHandler<ExitingEventArgs> cancel = (s, e) => { exiting = true; e.Cancel = true; };
            game.Game.Exiting += cancel;
            game.Tap(Keys.Down);
            game.Tap(Keys.Down);
            game.Tap(Keys.Enter);
            // One more frame runs before the handler is detached, so the exit request can raise
            // Exiting while the handler is still attached.
            game.Game.RunOneFrame();
            game.Game.Exiting -= cancel;
            Assert.True(exiting);
        }

        [Fact]
        public void MenuMusicPlaysAfterTheSoundSystemUpdatesAndEveryModePlaysOneOfTheThreeCues()
        {
            game.Restart();
            game.Frame();
            SoundSystem sound = game.Engine.Handler_Sound;
            Assert.Equal("Chee Zee Beach", sound.Tracks[sound.currenttrack].Name);
            Assert.True(sound.Tracks[sound.currenttrack].IsPlaying);

            // The two arrays are read in pairs, and null means skip the current cue. Calling
            // "game2" a second time yields "Beach Party", and the skip after it yields "Future Cha
            // Cha". Each mode therefore moves on through its cues instead of always starting the
            // same one.
            string[] modes = { "game2", "gallery", "leveleditor", "game2", null };
            string[] cues = { "Future Cha Cha", "Beach Party", "Chee Zee Beach", "Beach Party", "Future Cha Cha" };
            for (int i = 0; i < modes.Length; i++)
            {
                if (modes[i] == null)
                    sound.SkipTrack(); // the cue ends, the next one of the mode plays
                else
                    sound.setmode(modes[i]);
                sound.Update();
                Assert.Equal(cues[i], sound.Tracks[sound.currenttrack].Name);
                Assert.True(sound.Tracks[sound.currenttrack].IsPlaying);
            }
        }
    }
}
