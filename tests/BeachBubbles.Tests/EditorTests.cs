/*
 * Drives the level editor through its real input path: each test starts from a fresh main menu, L
 * opens the editor, and tools and board cells are chosen with synthetic mouse clicks. Tool and
 * Cell turn indices into window pixels. The assertions then read the engine's tiles, start
 * location and enemy slots, and check that Ctrl key combinations clear the board, change the level
 * number, and save and load level files. T runs the board in play mode and returns to the editor
 * afterwards.
 */
using System.IO;
using EvsaVex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace BeachBubbles.Tests
{
    [Collection("Game")]
    public class EditorTests
    {
        readonly GameFixture game;

        public EditorTests(GameFixture fixture)
        {
            game = fixture;
            // Every test begins on a fresh main menu, so no board or level number carries over
            // from an earlier test on the shared game.
            game.ToMainMenu();
            game.Tap(Keys.L);
        }

        void Tool(int type)
        {
            // Tool buttons sit in a row at y = 30, 64 px apart.
            game.Click(64 + 64 * type, 30);
        }

        void Cell(int x, int y)
        {
            // Board cells are 32 px, with the grid's corner offset on screen. The start location
            // stored for a cell is 32 × the cell index, without that offset: cell (3, 4) gives
            // (96, 128).
            game.Click(48 + 32 * x, 84 + 32 * y);
        }

        [Fact]
        public void ToolsPlaceTilesTheStartAndEnemiesOfEveryType()
        {
            GameEngineClass engine = game.Engine;
            Assert.True(engine.LevelEditorMode);
            Tool(1);
            Cell(5, 5);
            Assert.Equal(1, engine._Tiles[5, 5]._Type);
            Tool(7);
            Cell(3, 4);
            Assert.Equal(new Vector2(96, 128), engine.StartLoc);
            Tool(8);
            // Each placement uses the selected enemy type and fills the next slot, and Down moves
            // the selection on to the next type.
            for (int type = 1; type <= 5; type++)
            {
                Cell(10 + type, 10);
                Assert.Equal(type, engine.Enemys[type - 1]._Id);
                game.Tap(Keys.Down);
            }
            for (int i = 0; i < 5; i++)
                game.Tap(Keys.Up);
            Assert.Equal(1, engine.Current_Enemy_Selected);

            Tool(2);
            // Placing a tile on the cell of enemy 1 removes that enemy from its slot.
            Cell(11, 10);
            Assert.Null(engine.Enemys[0]);
            Assert.Equal(2, engine._Tiles[11, 10]._Type);

            game.Click(32 + 65 * 13 + 60, 30); // the right part of the last tool: tools are 65 px apart
            Cell(12, 10);
            Assert.Equal(13, engine._Tiles[12, 10]._Type);
        }

        [Fact]
        public void CtrlNClearsTheBoardAndCtrlArrowsChangeTheLevelNumber()
        {
            GameEngineClass engine = game.Engine;
            Tool(1);
            Cell(5, 5);
            Tool(8);
            Cell(6, 6);
            game.Tap(Keys.LeftControl, Keys.N);
            Assert.Equal(0, engine._Tiles[5, 5]._Type);
            Assert.Equal(0, engine.EnemyPointer);
            Assert.Null(engine.Enemys[0]);

            game.Tap(Keys.LeftControl, Keys.Right);
            // Ctrl+Right goes from level 1 to 2. Two Ctrl+Lefts stop at 1, not 0.
            Assert.Equal(2, engine.CurrentLevel);
            game.Tap(Keys.LeftControl, Keys.Left);
            game.Tap(Keys.LeftControl, Keys.Left);
            Assert.Equal(1, engine.CurrentLevel);
        }

        [Fact]
        public void CtrlSSavesTheBoardAndCtrlLLoadsItBackFromTheGamesFolder()
        {
            GameEngineClass engine = game.Engine;
            game.Tap(Keys.LeftControl, Keys.Right);
            Tool(1);
            Cell(5, 5);
            Tool(7);
            Cell(3, 4);
            Tool(8);
            Cell(6, 6);
            game.Tap(Keys.LeftControl, Keys.S);
            // Saving writes to the Levels folder of the temporary save root, which GameFixture
            // points the user data folder at.
            string saved = Path.Combine(game.Saves, "level2.lvl");
            Assert.True(File.Exists(saved));

            // Ctrl+L reads from the game's own folder, so the saved file is copied there and
            // removed again in finally.
            string copy = Path.Combine(StorageContainer.TitleLocation, "level2.lvl");
            File.Copy(saved, copy, true);
            try
            {
                game.Tap(Keys.LeftControl, Keys.N);
                Tool(7);
                // A start is placed at (9, 9) after clearing; loading must replace it with the
                // saved (96, 128).
                Cell(9, 9);
                game.Tap(Keys.LeftControl, Keys.L);
                Assert.Equal(1, engine._Tiles[5, 5]._Type);
                Assert.Equal(new Vector2(96, 128), engine.StartLoc);
                Assert.Equal(1, engine.EnemyPointer);
                // Enemy cell (6, 6) is stored as (192, 192).
                Assert.Equal(new Vector2(192, 192), engine.Level_Editor_Enemys_StartLoc[0]);
            }
            finally
            {
                File.Delete(copy);
            }

            // The device is taken away after the earlier save, so the level 3 file must be absent.
            engine.Handler_Storage_Device.GotDevice = 1; // no device: saving disabled
            engine.Handler_Storage_Device.MainDevice = null;
            game.Tap(Keys.LeftControl, Keys.Right);
            game.Tap(Keys.LeftControl, Keys.S);
            Assert.False(File.Exists(Path.Combine(game.Saves, "level3.lvl")));
        }

        [Fact]
        public void TTestPlaysTheBoardAndEscapeThenBReturnsToTheEditor()
        {
            GameEngineClass engine = game.Engine;
            Tool(1);
            Cell(5, 5);
            Tool(7);
            Cell(3, 4);
            game.Tap(Keys.T);
            Assert.True(engine.GameMode);
            // Play starts the player at the editor's start location.
            Assert.Equal(new Vector2(96, 128), engine.PlayerOne._Pos);
            game.Tap(Keys.Escape);
            game.Tap(Keys.B);
            Assert.False(engine.GameMode);
            // Editing still works after the return, so the editor's input is live again.
            Tool(2);
            Cell(6, 6);
            Assert.Equal(2, engine._Tiles[6, 6]._Type);
        }
    }
}
