/*
 * Plays world 1 through GameFixture's frames and key input, and checks loading, bubble collection,
 * enemies, the UFO bonus, rising water, the in-game menu, stage completion in trial and full
 * modes, and world locking. Many tests set engine fields directly, such as positions, tiles, the
 * random source or timers, so that one event happens on the next frames. All tests share one game,
 * so the one that turns trial mode off restores it and deletes its save file in finally.
 */
using System;
using System.IO;
using EvsaVex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BeachBubbles.Tests
{
    [Collection("Game")]
    public class PlayTests
    {
        readonly GameFixture game;

        public PlayTests(GameFixture fixture)
        {
            game = fixture;
        }

        // every bubble collected, then the fade, the wait and the next stage
        void FinishStage()
        {
            // Marking every tile collected ends the stage without walking the board.
            for (int x = 0; x < game.Engine._Max_Tile_Hoz; x++)
                for (int y = 0; y < game.Engine._Max_Tile_Ver; y++)
                    game.Engine._Tiles[x, y]._Collected = true;
            game.Frame();
            game.Frame(1000);
            game.Frame(4000);
            game.Frame();
        }

        [Fact]
        public void ChoosingWorldOneLoadsItsFirstLevel()
        {
            game.PlayWorld(1);
            GameEngineClass engine = game.Engine;
            Assert.True(engine.GameMode);
            Assert.Equal(0, engine.Menu.CurrentWorld);
            // The level file's tiles: the endless bubble (type 6) at (33, 8) and the special
            // bubble (type 9) at (31, 11).
            Assert.Equal(6, engine._Tiles[33, 8]._Type);
            Assert.Equal(9, engine._Tiles[31, 11]._Type);
            Assert.Equal(new Vector2(64, 224), engine.PlayerOne._Pos);
            Assert.Equal(2, engine.EnemyPointer);
            Assert.Equal(new Vector2(512, 64), engine.Enemys[0]._Pos);
            Assert.Equal(new Vector2(512, 512), engine.Enemys[1]._Pos);
            Assert.Equal("Future Cha Cha", engine.Handler_Sound.Tracks[engine.Handler_Sound.currenttrack].Name);

            for (int i = 0; i < 3; i++)
                game.Frame(1000);
            Assert.Empty(engine.BubbleAnimation); // both enemies' start flashes, the second after its delay
        }

        [Fact]
        public void WalkingCollectsBubblesTheSpecialOneItsGroupAndTheEndlessOneBlocks()
        {
            game.PlayWorld(1);
            GameEngineClass engine = game.Engine;
            game.Frame(1000);
            for (int i = 0; i < 20; i++)
                game.Frame(Keys.Right);
            Assert.True(engine._Tiles[6, 8]._Collected);
            Assert.False(engine._Tiles[8, 8]._Collected);

            // (928, 352) is tile (29, 11), two tiles left of the special bubble at (31, 11).
            engine.PlayerOne._Pos = new Vector2(928, 352); // beside the special bubble (type 9)
            game.Frame(Keys.Right);
            game.Frame(Keys.Right);
            for (int x = 0; x < engine._Max_Tile_Hoz; x++)
                for (int y = 0; y < engine._Max_Tile_Ver; y++)
                    if (engine._Tiles[x, y]._Type == 1)
                        Assert.True(engine._Tiles[x, y]._Collected);
            // Tile (10, 8) stays uncollected, so it is not one of the type 1 tiles collected
            // above.
            Assert.False(engine._Tiles[10, 8]._Collected);

            engine.PlayerOne._Pos = new Vector2(990, 224); // left of the endless bubble at (33, 8)
            for (int i = 0; i < 10; i++)
                game.Frame(Keys.Right);
            // The player is 64 px wide, so its right edge must stop at or before the left side of
            // tile 33, 33 × 32 = 1056.
            Assert.True(engine.PlayerOne._Pos.X + 64 <= 33 * 32);
            Assert.False(engine._Tiles[33, 8]._Collected);
        }

        [Fact]
        public void AnEnemyCostsALifeOrElseTheShield()
        {
            game.PlayWorld(1);
            GameEngineClass engine = game.Engine;
            game.Frame(1000);
            engine.PlayerOne._Pos = new Vector2(300, 400);
            // An enemy on the player costs one life, 3 → 2, and resets the player and every enemy
            // to their start locations.
            engine.Enemys[1]._Pos = engine.PlayerOne._Pos;
            game.Frame();
            Assert.Equal(2, engine.PlayerOne.Lives);
            Assert.Equal(engine.StartLoc, engine.PlayerOne._Pos);
            Assert.Equal(engine.Level_Editor_Enemys_StartLoc[0], engine.Enemys[0]._Pos);
            Assert.True(Vector2.Distance(engine.Level_Editor_Enemys_StartLoc[1], engine.Enemys[1]._Pos) <= 5); // reset, then its own step

            game.Frame(1000);
            // Bonus 5 is the shield, lasting 10 s here. The next touch takes the shield and leaves
            // the lives at 2.
            engine.PlayerOne.SetBonus(5, 10000);
            engine.Enemys[1]._Pos = engine.PlayerOne._Pos;
            game.Frame();
            Assert.Equal(2, engine.PlayerOne.Lives);
            Assert.False(engine.PlayerOne.HaveShield);
        }

        [Fact]
        public void TheUfoDropsABonusThatThePlayerCatches()
        {
            game.PlayWorld(1);
            GameEngineClass engine = game.Engine;
            int seed = 0;
            // Searches for a seed whose first Next(0, 10) is 5.
            while (new Random(seed).Next(0, 10) != 5)
                seed++;
            engine.Rd = new Random(seed); // the drop is a shield
            game.Frame(1000);
            // The timer, the drop point and the UFO position are set so the drop comes at once,
            // near x = 900.
            engine.Ufo_Timer = 10000;
            engine.Ufo_Drop_Pos = 900;
            engine.Ufo_Pos = new Vector2(880, 50);
            engine.PlayerOne._Pos = new Vector2(936, 64); // under the drop
            for (int i = 0; i < 4; i++)
                game.Frame(1000);
            Assert.True(engine.PlayerOne.HaveShield);
        }

        [Fact]
        public void TheWaterRisesAfterThirtySecondsAndTakesALifeAtTheTop()
        {
            game.PlayWorld(1);
            // Before 30 s the bottom of the screen is still black; after 31 s the water is drawn
            // there without costing a life yet.
            game.Frame(29000);
            Assert.Equal(Color.Black, game.Pixel(640, 700));
            game.Frame(2000);
            Assert.NotEqual(Color.Black, game.Pixel(640, 700));
            Assert.Equal(3, game.Engine.PlayerOne.Lives);
            // By 56 s the water has reached the top and taken one life.
            game.Frame(25000);
            Assert.Equal(2, game.Engine.PlayerOne.Lives);
        }

        [Fact]
        public void TheInGameMenuResumesLeavesAndRetries()
        {
            game.PlayWorld(1);
            GameEngineClass engine = game.Engine;
            game.Frame(1000);
            game.Tap(Keys.Escape);
            Assert.Equal(new Color(30, 60, 120), game.Pixel(300, 200));
            Vector2 at = engine.PlayerOne._Pos;
            game.Frame(Keys.Right);
            // While the in-game menu is open, Right does not move the player; after A resumes, it
            // does.
            Assert.Equal(at, engine.PlayerOne._Pos);
            game.Tap(Keys.A);
            game.Frame(Keys.Right);
            Assert.NotEqual(at, engine.PlayerOne._Pos);

            game.Tap(Keys.Escape);
            game.Tap(Keys.B);
            Assert.False(engine.GameMode);

            // Enter on the screen the game returned to starts the game again.
            game.Tap(Keys.Enter);
            Assert.True(engine.GameMode);
            // One bubble is marked collected and the lives set to 0. A retry must restore 3 lives
            // and put the bubble back.
            engine._Tiles[6, 8]._Collected = true;
            engine.PlayerOne.Lives = 0;
            game.Frame();
            game.Tap(Keys.A);
            Assert.Equal(3, engine.PlayerOne.Lives);
            Assert.False(engine._Tiles[6, 8]._Collected);
        }

        [Fact]
        public void ATrialStageCompletesIntoTheNotAvailableInDemoScreen()
        {
            game.PlayWorld(1);
            GameEngineClass engine = game.Engine;
            FinishStage();
            Assert.True(engine.GameMode);
            // Worlds[0] reaching 2 shows that stage 1 is done and the next stage is loaded with
            // fresh bubbles.
            Assert.Equal(2, engine.Menu.Worlds[0]);
            Assert.False(engine._Tiles[6, 8]._Collected);
            // After the wait, trial mode shows the dark red screen; A on it leaves the game.
            game.Frame(4000);
            game.Frame();
            Assert.Equal(new Color(90, 0, 0), game.Pixel(640, 360));
            game.Tap(Keys.A);
            Assert.False(engine.GameMode);
        }

        [Fact]
        public void SixStagesCompleteTheWorldAndTheSaveKeepsIt()
        {
            string save = Path.Combine(game.Saves, "gamesave.sav");
            // Only the full game plays past stage 1, so trial mode is turned off here and turned
            // back on in finally.
            Guide.SimulateTrialMode = false;
            try
            {
                game.PlayWorld(1);
                for (int stage = 1; stage <= 6; stage++)
                    FinishStage();
                Assert.False(game.Engine.GameMode);
                Assert.True(game.Engine.Menu.WorldsCompleted[0]);
                // The save file holds the completion as an XML boolean.
                Assert.Contains("<boolean>true</boolean>", File.ReadAllText(save));
                // ToMainMenu rebuilds the engine, so completion seen afterwards must come from the
                // save file.
                game.ToMainMenu();
                Assert.True(game.Engine.Menu.WorldsCompleted[0]);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
                File.Delete(save);
            }
        }

        [Fact]
        public void WorldFiveStaysLockedUntilEightWorldsAreCompleted()
        {
            game.PlayWorld(5);
            // Enter on world 5 does not start a game; with worlds 1 to 8 marked completed, the
            // same Enter starts one.
            Assert.False(game.Engine.GameMode);
            for (int i = 0; i < 8; i++)
                game.Engine.Menu.WorldsCompleted[i] = true;
            game.Tap(Keys.Enter);
            Assert.True(game.Engine.GameMode);
        }
    }
}
