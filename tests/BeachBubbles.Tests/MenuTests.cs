/*
 * Checks menu screens by their rendered pixels and their button state after real key presses from
 * the main menu. One test covers the gallery's locked and unlocked pictures, another that the
 * menus still take input after the credits and after a game, and a third that Y leaves the level
 * select screen.
 */
using EvsaVex;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BeachBubbles.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        readonly GameFixture game;

        public MenuTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void TheGalleryShowsWorldOnesPictureOnceItIsCompleted()
        {
            game.ToMainMenu();
            // Down then Enter opens Gallery, the second button. The long frame lets the screen
            // change finish before the world grid takes input.
            game.Tap(Keys.Down);
            game.Tap(Keys.Enter);
            game.Frame(1000);
            game.Frame();
            MenuClass menu = game.Engine.Menu;
            // Completion is set by hand before Enter on world 1, so only the flag decides which
            // picture is drawn.
            menu.WorldsCompleted[0] = false;
            game.Tap(Keys.Enter);
            Assert.Equal(new Color(50, 50, 50), game.Pixel(640, 360)); // picture not unlocked
            game.Tap(Keys.A);
            Assert.Equal(new Color(30, 150, 170), game.Pixel(10, 10)); // the world grid again

            menu.WorldsCompleted[0] = true;
            game.Tap(Keys.Enter);
            Assert.Equal(new Color(240, 200, 120), game.Pixel(640, 360)); // world 1's picture
        }

        [Fact]
        public void TheMenusAnswerAfterTheCreditsAndAfterPlayingWorldTwo()
        {
            game.ToMainMenu();
            MenuHandlerClass buttons = game.Engine.Menu.Buttons;
            // Three Downs reach Credits; A leaves it, and Up must then move from Credits to
            // Purchase, option 2.
            for (int i = 0; i < 3; i++)
                game.Tap(Keys.Down);
            game.Tap(Keys.Enter);
            game.Tap(Keys.A);
            game.Tap(Keys.Up);
            Assert.Equal(2, buttons.Current_Option);

            game.PlayWorld(2);
            Assert.True(game.Engine.GameMode);
            game.Tap(Keys.Escape);
            game.Tap(Keys.B);
            // Back from the game, Right must still move the selection, to option 2.
            game.Tap(Keys.Right);
            Assert.Equal(2, game.Engine.Menu.Buttons.Current_Option);
        }

        [Fact]
        public void YOnTheLevelSelectScreenGoesBackToTheMainMenu()
        {
            game.ToMainMenu();
            game.Tap(Keys.Enter);
            // Gives the level select screen time to appear before Y is pressed.
            game.Frame(200);
            game.Tap(Keys.Y);
            Assert.Equal(new[] { "Play", "Gallery", "Purchase", "Credits", "Exit" }, game.Engine.Menu.Buttons.Button_Texts);
        }
    }
}
