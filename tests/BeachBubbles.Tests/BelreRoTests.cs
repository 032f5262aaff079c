/*
 * Checks the animation library on its own objects, using the shared game only for its debug font,
 * a loaded texture and a graphics device. Modifiers are stepped either directly, through the Run
 * helper, or through an AnimationEngine, which applies them to the texts added to it. The
 * assertions pin down how each ModifyerEffects value moves LifeTime, the end values a finished
 * modifier leaves behind, per-letter modifiers, removal from the engine, and the frame timing of
 * AnimatedTexture2D.
 */
using BelreRo;
using BelreRo.Modifyers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace BeachBubbles.Tests
{
    [Collection("Game")]
    public class BelreRoTests
    {
        readonly GameFixture game;

        public BelreRoTests(GameFixture fixture)
        {
            game = fixture;
        }

        TextAnimation Text()
        {
            // Two letters, so the per-letter loops below check more than one unit and letter index
            // 1 exists.
            return new TextAnimation(game.Engine.Handler_Font.DebugFont, "Hi", Vector2.Zero);
        }

        /// <summary>
        /// Records LifeTime after each update of 60 ms, so the arrays below read as the value after
        /// the 1st, 2nd and later steps.
        /// </summary>
        static float[] Run(BaseModifyer modifyer, int updates)
        {
            float[] lifeTimes = new float[updates];
            for (int i = 0; i < updates; i++)
            {
                modifyer.Update(60);
                lifeTimes[i] = modifyer.LifeTime;
            }
            return lifeTimes;
        }

        [Fact]
        public void ModifyersRepeatReverseOrRunOnOnceTheirStartTimeIsReached()
        {
            // Repeat wraps past Duration: 60, then 120 − 100 = 20, then 80.
            Assert.Equal(new float[] { 60, 20, 80 }, Run(new BaseModifyer { Duration = 100, Effect = ModifyerEffects.Repeat }, 3));
            // Reverse turns at 120 and counts back by 60 to 60, 0 and −60, then turns again to 0.
            Assert.Equal(new float[] { 60, 120, 60, 0, -60, 0 }, Run(new BaseModifyer { Duration = 100, Effect = ModifyerEffects.Reverse }, 6));
            Assert.Equal(new float[] { 60, 120, 180 }, Run(new BaseModifyer { Duration = 100, Effect = ModifyerEffects.None }, 3));
            // With StartTime 100, LifeTime stays 0 for the update at 60 and for the one that
            // reaches 120, and only the third update adds its 60.
            Assert.Equal(new float[] { 0, 0, 60 }, Run(new BaseModifyer { Duration = 100, StartTime = 100, Effect = ModifyerEffects.None }, 3));
        }

        [Fact]
        public void AFinishedModifyerLeavesItsEndValueAndIsRemoved()
        {
            AnimationEngine engine = new AnimationEngine();
            TextAnimation text = Text();
            engine.Add(text);
            engine.Add(new ModifyerColor(text, Color.Red, 0, 100, ModifyerEffects.None));
            engine.Add(new ModifyerScale(text, 2, 0, 100, ModifyerEffects.None));
            engine.Add(new ModifyerRotation(text, 1, 0, 100, ModifyerEffects.None));
            engine.Add(new ModifyerMovement(text, new Vector2(50, 60), 0, 100, ModifyerEffects.None));
            // Two updates of 60 pass each Duration of 100, so every modifier has finished.
            engine.Update(60);
            engine.Update(60);
            foreach (TextAnimation.TextAnimationUnit unit in text._Text_Animation)
            {
                Assert.Equal(Color.Red, unit.Colour);
                Assert.Equal(2, unit.Scale);
                Assert.Equal(1, unit._Rot);
            }
            Assert.Equal(new Vector2(50, 60), text._Pos);

            // Once its modifiers are finished and removed, nothing overwrites the scale, so a
            // value set by hand stays at 5 after another update.
            text._Text_Animation[0].Scale = 5;
            engine.Update(60);
            Assert.Equal(5, text._Text_Animation[0].Scale);
        }

        [Fact]
        public void ASingleLetterModifyerStartsFromThatLettersOwnValues()
        {
            TextAnimation text = new TextAnimation(game.Engine.Handler_Font.DebugFont, "Hi", new Vector2(200, 100));
            text._Text_Animation[1].Scale = 2;
            text._Text_Animation[1]._Rot = 1;
            // The target is the letter's own offset plus 30 px. Letter 1 was given scale 2 and
            // rotation 1 beforehand, so the letter must start from those values and not from
            // defaults.
            Vector2 end = text._Text_Animation[1]._Pos_Off_Set + new Vector2(30, 0);
            BaseModifyer[] modifyers = { new ModifyerMovement(text, end, 0, 166, 1, ModifyerEffects.None),
                new ModifyerScale(text, 3, 0, 166, 1, ModifyerEffects.None), new ModifyerRotation(text, 2, 0, 166, 1, ModifyerEffects.None) };
            foreach (BaseModifyer modifyer in modifyers)
                for (int i = 0; i < 10; i++)
                    modifyer.Update(16.6f); // the last step before it completes
            // Ten steps of 16.6 ms reach about 166 ms, so each value should sit within half a
            // pixel, or one decimal place, of its end value.
            Assert.InRange(Vector2.Distance(end, text._Text_Animation[1]._Pos_Off_Set), 0, 0.5f);
            Assert.Equal(3, text._Text_Animation[1].Scale, 1);
            Assert.Equal(2, text._Text_Animation[1]._Rot, 1);
        }

        [Fact]
        public void RemovingATextDropsOnlyItsOwnModifyers()
        {
            AnimationEngine engine = new AnimationEngine();
            TextAnimation kept = Text(), dropped = Text();
            engine.Add(kept);
            engine.Add(dropped);
            engine.Add(new ModifyerRotation(kept, 1, 0, 100, ModifyerEffects.Repeat));
            engine.Add(new ModifyerRotation(dropped, 1, 0, 100, ModifyerEffects.Repeat));
            // RemoveMods takes only the modifiers aimed at the dropped text; the kept text's
            // rotation must still move over the next two updates.
            engine.RemoveMods(dropped);
            engine.Update(30);
            engine.Update(30);
            Assert.NotEqual(0, kept._Text_Animation[0]._Rot);
            Assert.Equal(0, dropped._Text_Animation[0]._Rot);

            float rotation = kept._Text_Animation[0]._Rot;
            // Removing the text from the engine also stops its modifiers from changing it.
            engine.Remove(kept);
            engine.Update(30);
            Assert.Equal(rotation, kept._Text_Animation[0]._Rot);
        }

        [Fact]
        public void AnAnimatedTextureAdvancesAfterItsDelayWrapsAndClampsSetFrame()
        {
            // Three frames, 100 ms apart.
            AnimatedTexture2D animation = new AnimatedTexture2D(game.Game.Content.Load<Texture2D>(@"imgs\gui\flashani"), 3, 100);
            // The frame width comes from the texture's width and the frame count.
            Assert.Equal(32, animation.FrameWidth);
            SpriteBatch batch = new SpriteBatch(game.Game.GraphicsDevice);
            batch.Begin();
            int[] frames = new int[5];
            int[] times = { 50, 100, 150, 200, 300 };
            for (int i = 0; i < times.Length; i++)
            {
                // Elapsed time is zero, so the frame can only follow the total game time: 50 → 0,
                // 100 and 150 → 1, 200 → 2, and 300 wraps back to 0.
                animation.Draw(new GameTime(System.TimeSpan.FromMilliseconds(times[i]), System.TimeSpan.Zero), batch, Vector2.Zero, Color.White);
                frames[i] = animation.getframe;
            }
            batch.End();
            Assert.Equal(new[] { 0, 1, 1, 2, 0 }, frames);

            // Out-of-range frames are clamped: 7 becomes the last frame, 2, and −1 becomes 0.
            animation.SetFrame(7);
            Assert.Equal(2, animation.getframe);
            animation.SetFrame(-1);
            Assert.Equal(0, animation.getframe);
        }
    }
}
