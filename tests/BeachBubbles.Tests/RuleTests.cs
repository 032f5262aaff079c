/*
 * Checks game rules on single objects rather than whole play: menu navigation and delayed
 * clearing, message and confirm boxes, the player's bonuses, enemy movement, freezing and
 * shrinking, and rumble scaling. Each test starts from a restarted engine with an empty board.
 * Objects are updated directly with made-up keyboard states or GameTime values, so each assertion
 * follows from exact elapsed milliseconds. Keys read through MonoGame's keyboard state are set
 * with GameFixture.Hold.
 */
using System;
using System.Reflection;
using EvsaVex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BeachBubbles.Tests
{
    [Collection("Game")]
    public class RuleTests
    {
        readonly GameFixture game;

        public RuleTests(GameFixture fixture)
        {
            game = fixture;
            // Restart builds a new engine on the splash screen, so tiles, the player and the enemy
            // slots start out empty or reset.
            game.Restart(); // an empty board
        }

        MenuHandlerClass Menu(int items)
        {
            // A menu whose items are all named World n. The empty button handler lets Enter be
            // pressed without leaving the screen.
            MenuHandlerClass menu = new MenuHandlerClass(game.Engine, new Vector2(480, 350));
            menu.LoadContent(game.Game.Content);
            menu.OnButtonPressed = name => { };
            for (int i = 1; i <= items; i++)
                menu.Add_Menu_Item("World " + i);
            return menu;
        }

        static int Press(MenuHandlerClass menu, Keys key)
        {
            // The key is down now and up in the previous state, so each call counts as one new
            // press of 16 ms.
            menu.Update(new KeyboardState(key), new KeyboardState(), 16);
            return menu.Current_Option;
        }

        [Fact]
        public void AListStopsAtItsEndsAndTheWorldGridMovesByRowsAndColumns()
        {
            MenuHandlerClass list = Menu(3);
            // A three-item list stays at 0 on Up and stops at 2 on Down.
            Assert.Equal(0, Press(list, Keys.Up));
            Assert.Equal(new[] { 1, 2, 2 }, new[] { Press(list, Keys.Down), Press(list, Keys.Down), Press(list, Keys.Down) });

            MenuHandlerClass grid = Menu(9);
            // Nine items move in rows of three: Down gives 3, then 6, then stays at 6; Right gives
            // 7 and Left 6; Up goes back to 3 and 0, then stays at 0.
            Assert.Equal(new[] { 3, 6, 6, 7, 6, 3, 0, 0 }, new[] { Press(grid, Keys.Down), Press(grid, Keys.Down), Press(grid, Keys.Down),
                Press(grid, Keys.Right), Press(grid, Keys.Left), Press(grid, Keys.Up), Press(grid, Keys.Up), Press(grid, Keys.Up) });
        }

        [Fact]
        public void ClearingWithADelayQueuesTheNewItemsUntilItRunsOut()
        {
            MenuHandlerClass menu = Menu(2);
            bool cleared = false;
            menu.ClearedMenu = () => cleared = true;
            // With a 100 ms delay, the item added now is held back: after two updates of 60 ms the
            // old items still show, and after the third only Back is left and ClearedMenu has run.
            menu.Clear_Buttons(100);
            menu.Add_Menu_Item("Back");
            menu.Update(new KeyboardState(), new KeyboardState(), 60);
            menu.Update(new KeyboardState(), new KeyboardState(), 60);
            Assert.Equal(new[] { "World 1", "World 2" }, menu.Button_Texts);
            menu.Update(new KeyboardState(), new KeyboardState(), 60);
            Assert.Equal(new[] { "Back" }, menu.Button_Texts);
            Assert.True(cleared);
        }

        void Update(MessageBoxClass box, params Keys[] keys)
        {
            // Sets the keys MonoGame reports as down before the box reads them.
            game.Hold(keys);
            box.Update(PlayerIndex.One);
        }

        [Fact]
        public void AMessageClosesOnEnterOnlyAfterEnterWasReleased()
        {
            MessageBoxClass box = new MessageBoxClass(game.Game.Content);
            box.NewMsg("Error", "You must be signed in");
            // Enter held since the message opened does not close it. After a release, Enter
            // pressed again only closes the box once it is released.
            Update(box, Keys.Enter);
            Update(box, Keys.Enter);
            Update(box);
            Assert.True(box.Is_Showing_Msg);
            Update(box, Keys.Enter);
            Assert.True(box.Is_Showing_Msg);
            Update(box);
            Assert.False(box.Is_Showing_Msg);
        }

        [Fact]
        public void AConfirmBoxConfirmsOnEnterAndCancelsOnB()
        {
            MessageBoxClass box = new MessageBoxClass(game.Game.Content);
            box.NewMsgConfirm("Quit", "Are you sure?");
            // One update with no key first; then Enter confirms and B cancels, and either one
            // closes the box.
            Update(box);
            Update(box, Keys.Enter);
            Assert.True(box.Confirm && !box.Cancel && !box.Is_Showing_Msg);

            box.NewMsgConfirm("Quit", "Are you sure?");
            Update(box);
            Update(box, Keys.B);
            Assert.True(box.Cancel && !box.Confirm && !box.Is_Showing_Msg);
        }

        void Step(float ms, params Keys[] keys)
        {
            // Total time is fixed at 10 s; only the elapsed milliseconds vary.
            GameTime time = new GameTime(TimeSpan.FromSeconds(10), TimeSpan.FromMilliseconds(ms));
            game.Hold(keys);
            game.Engine.PlayerOne.Update(ref time, game.Engine);
        }

        [Theory]
        [InlineData(0, 2f)]
        [InlineData(1, 5.6f)]
        [InlineData(2, -4f)]
        public void SlowFastAndReversedBonusesChangeTheStep(byte bonus, float step)
        {
            PlayerClass player = game.Engine.PlayerOne;
            player._Pos = new Vector2(300, 300);
            player.SetBonus(bonus, 1000);
            Step(16, Keys.Right);
            Assert.Equal(300 + step, player._Pos.X, 3);
        }

        [Fact]
        public void BonusesGiveTheirEffectsUntilTheBonusTimeRunsOut()
        {
            GameEngineClass engine = game.Engine;
            PlayerClass player = engine.PlayerOne;
            engine.Enemys[0] = new EnemyClass(engine, 1, game.Game.Content);
            engine.EnemyPointer = 1;
            player._Pos = new Vector2(600, 300);

            // Each bonus replaces the one before it: the shield goes when slow (6) starts, and
            // slow goes when speed-up (7) starts.
            player.SetBonus(3, 1000);
            Step(16);
            // Bonus 3 makes the collision rectangle larger than 64 × 86 px, and bonus 4 below
            // makes it smaller.
            Assert.True(player.Col_Rectangle.Width > 64 && player.Col_Rectangle.Height > 86);
            player.SetBonus(5, 1000);
            Step(16);
            Assert.True(player.HaveShield);
            player.SetBonus(6, 1000);
            Step(16);
            Assert.True(player.SlowDownEnemys && !player.HaveShield);
            player.SetBonus(7, 1000);
            Step(16);
            Assert.True(player.SpeedUpEnemys && !player.SlowDownEnemys);
            player.SetBonus(9, 1000);
            Step(16);
            // With bonus 9 active, the enemy's step is zero.
            Assert.Equal(Vector2.Zero, Step(engine.Enemys[0], 16));
            player.SetBonus(8, 1000);
            Step(16);
            Assert.True(player.ShrinkEnemys && player.HaveShrankEnemys);
            player.SetBonus(10, 1000);
            Step(16);
            // Bonus 10 adds a life, 3 → 4.
            Assert.Equal(4, player.Lives);
            player.SetBonus(4, 1000);
            Step(16);
            Assert.True(player.Col_Rectangle.Width < 64 && player.Col_Rectangle.Height < 86);

            // A 100 ms shield is still on after steps of 16 and 100 ms, and is gone, with every
            // enemy effect, after a further 16 ms.
            player.SetBonus(5, 100);
            Step(16);
            Step(100);
            Assert.True(player.HaveShield);
            Step(16);
            Assert.False(player.HaveShield || player.SlowDownEnemys || player.SpeedUpEnemys || player.ShrinkEnemys);
        }

        EnemyClass Enemy(int type, Vector2 at, Vector2 player)
        {
            EnemyClass enemy = new EnemyClass(game.Engine, type, game.Game.Content);
            // Reset places the enemy at the given point, and the player is moved so the enemy's
            // aim is known.
            enemy.Reset(ref at);
            game.Engine.PlayerOne._Pos = player;
            return enemy;
        }

        static Vector2 Step(EnemyClass enemy, float ms)
        {
            GameTime time = new GameTime(TimeSpan.FromSeconds(10), TimeSpan.FromMilliseconds(ms));
            Vector2 from = enemy._Pos;
            enemy.Update(ref time);
            // Returns only the displacement of this update.
            return enemy._Pos - from;
        }

        [Fact]
        public void TypeOneBouncesOffBubbles()
        {
            // Builds a square ring of bubbles on tiles 8 to 13 of both axes, pixels 256 to 448,
            // with the enemy inside at (336, 336) and the player far away.
            for (int i = 8; i <= 13; i++)
            {
                game.Engine._Tiles[i, 8]._Type = 1;
                game.Engine._Tiles[i, 13]._Type = 1;
                game.Engine._Tiles[8, i]._Type = 1;
                game.Engine._Tiles[13, i]._Type = 1;
            }
            EnemyClass enemy = Enemy(1, new Vector2(336, 336), new Vector2(1000, 500));
            for (int i = 0; i < 300; i++)
            {
                Step(enemy, 16);
                Assert.InRange(enemy._Pos.X, 256, 448);
                Assert.InRange(enemy._Pos.Y, 256, 448);
            }
        }

        [Fact]
        public void TypeThreeHeadsForThePlayerEveryOneAndAHalfSecondsAndTypeFiveFollowsSlowly()
        {
            EnemyClass three = Enemy(3, new Vector2(100, 100), new Vector2(100, 400));
            // The first 1000 ms give no new heading; the next 501 ms pass 1.5 s, and the step is 5
            // px, almost straight down at the player.
            Step(three, 1000);
            Vector2 step = Step(three, 501);
            Assert.Equal(5, step.Length(), 3);
            Assert.True(step.Y > 4.9f);

            EnemyClass five = Enemy(5, new Vector2(100, 100), new Vector2(100, 400));
            // Type five moves 2 px per step toward the player.
            step = Step(five, 201);
            Assert.Equal(2, step.Length(), 3);
            Assert.True(step.Y > 1.9f);
        }

        [Fact]
        public void AShrunkEnemyTouchesWithHalfAFrameAndStepsBackHalfAFrameWhenItGrows()
        {
            PlayerClass player = game.Engine.PlayerOne;
            // The enemy starts 40 px left of the player. The shrink bonus lasts only 10 ms.
            EnemyClass enemy = Enemy(1, new Vector2(560, 300), new Vector2(600, 300));
            player.SetBonus(8, 10);
            Step(16);
            Step(enemy, 16); // half of the 96 px sheet would reach the player
            // The shrunk enemy must not cost a life.
            Assert.Equal(3, player.Lives);

            // This player step passes the 10 ms, so the shrink ends. Freezing removes the enemy's
            // own movement, which leaves only the step back of half a frame.
            Step(16);
            enemy.Freeze();
            Assert.InRange(Step(enemy, 16).X, -16 - 3, -16 + 3); // half a 32 px frame, give or take 0.7 of its 4 px step
        }

        [Fact]
        public void AFrozenEnemyStaysForFiveSeconds()
        {
            EnemyClass enemy = Enemy(1, new Vector2(100, 100), new Vector2(1000, 500));
            enemy.Freeze();
            // 4000 ms and then 1001 ms give no movement; the next 16 ms step moves the enemy.
            Assert.Equal(Vector2.Zero, Step(enemy, 4000));
            Assert.Equal(Vector2.Zero, Step(enemy, 1001));
            Assert.NotEqual(Vector2.Zero, Step(enemy, 16));
        }

        [Fact]
        public void ARumbleIsScaledByRumbleLevelAndStopsWhenItsTimeIsOver()
        {
            ProfileHandlerClass profile = new ProfileHandlerClass(game.Game);
            profile.RumbleLevel = 5;
            // Rumble_Large_Amount is private and read by reflection.
            FieldInfo amount = typeof(ProfileHandlerClass).GetField("Rumble_Large_Amount", BindingFlags.NonPublic | BindingFlags.Instance);
            // The first SetLRumble leaves the amount at 0; the second sets it. Both values fit
            // amount × 5 / 10: 1 → 0.5, and below, 0.8 → 0.4.
            profile.SetLRumble(1, 500);
            Assert.Equal(0f, amount.GetValue(profile));
            profile.SetLRumble(1, 500);
            Assert.Equal(0.5f, amount.GetValue(profile));
            Assert.Equal(500, profile.Rumble_Large_Time);

            // 600 ms elapsed passes the 500 ms rumble time, so CheckRumble sets the amount back to
            // 0.
            GameTime time = new GameTime(TimeSpan.FromSeconds(2), TimeSpan.FromMilliseconds(600));
            profile.CheckRumble(ref time);
            Assert.Equal(0f, amount.GetValue(profile));
            profile.SetLRumble(0.8f, 300);
            Assert.Equal(0.4f, amount.GetValue(profile));
        }
    }
}
