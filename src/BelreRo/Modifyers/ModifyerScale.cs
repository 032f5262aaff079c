/*
 * Scales letters of a TextAnimation between their current scale and a target scale. The step it
 * adds each update follows a sine curve over the lifetime, so growth is slow at the start and end
 * and fastest halfway through. BaseModifyer.Update keeps the timing: it counts Delay up to
 * StartTime, then moves LifeTime forward, back and forth for Reverse, or wrapping for Repeat.
 * Complete snaps the letters to the exact end scale.
 */
using System;

namespace BelreRo.Modifyers
{
    //basicly this is exactly the same as each of the modifyers above so this apply for all
    
    public class ModifyerScale : BaseModifyer
    {
        /// <summary>
        /// Read once when the modifier is built and used only to work out ScaleSpeed, so later
        /// changes to the letters' scale are not picked up.
        /// </summary>
        private float StartScale;
        private float EndScale;
        /// <summary>
        /// Scale change per unit of lifetime. For example, start 1, end 2 and Duration 1000 give
        /// 0.001.
        /// </summary>
        private float ScaleSpeed;

        /// <summary>
        /// Whole-text form: the start scale comes from the first letter only, and -1 in
        /// _Unit_To_Animate marks that every letter is scaled.
        /// </summary>
        public ModifyerScale(TextAnimation BaseAnim, float End_Scale, float Start_Time, float Life_Time, ModifyerEffects Mod)
        {
            Parent = BaseAnim;
            StartTime = Start_Time;
            Duration = Life_Time;
            LifeTime = 0;
            StartScale = Parent._Text_Animation[0].Scale;
            EndScale = End_Scale;
            ScaleSpeed = (EndScale - StartScale) / Duration;
            _Unit_To_Animate = -1;
            Effect = Mod;
        }

        /// <summary>
        /// Single-letter form: unit must be a valid index into _Text_Animation, or reading its
        /// start scale throws.
        /// </summary>
        public ModifyerScale(TextAnimation BaseAnim, float End_Scale, float Start_Time, float Life_Time, int unit, ModifyerEffects Mod)
        {
            Parent = BaseAnim;
            StartTime = Start_Time;
            Duration = Life_Time;
            LifeTime = 0;
            StartScale = Parent._Text_Animation[unit].Scale;
            EndScale = End_Scale;
            ScaleSpeed = (EndScale - StartScale) / Duration;
            _Unit_To_Animate = unit;
            Effect = Mod;
        }

        public override void Update(float dt)
        {
            // Until base.Update has counted Delay up to StartTime, nothing is scaled.
            if (Delay >= StartTime)
            {
                // This guard also covers Reverse. Scaling pauses while LifeTime is past Duration
                // and starts again once the reversing count brings it back below.
                if (LifeTime < Duration)
                {
                    if (Effect == ModifyerEffects.Reverse)
                    {
                        // The way back subtracts the same eased step that the forward pass added.
                        if (IsReversing)
                        {
                            if (_Unit_To_Animate == -1)
                            {
                                // per maps LifeTime from 0 to Duration onto 0 to PI. At LifeTime
                                // 0, sin is 0 and nothing changes; at 500 of 1000, sin is 1 and
                                // the full step is added.
                                per = LifeTime / Duration * (float)Math.PI;
                                for (int x = 0; x < Parent._Text.Length; x++)
                                {
                                    Parent._Text_Animation[x].Scale -= (ScaleSpeed * (float)Math.Sin(per))
                                    * 26.132742f;
                                }
                            }
                            else
                            {
                                per = LifeTime / Duration * (float)Math.PI;
                                Parent._Text_Animation[_Unit_To_Animate].Scale -= (ScaleSpeed * (float)Math.Sin(per))
                                * 26.132742f;
                            }
                        }
                        else
                        {
                            if (_Unit_To_Animate == -1)
                            {
                                per = LifeTime / Duration * (float)Math.PI;
                                for (int x = 0; x < Parent._Text.Length; x++)
                                {
                                    Parent._Text_Animation[x].Scale += (ScaleSpeed * (float)Math.Sin(per))
                                    * 26.132742f;
                                }
                            }
                            else
                            {
                                per = LifeTime / Duration * (float)Math.PI;
                                Parent._Text_Animation[_Unit_To_Animate].Scale += (ScaleSpeed * (float)Math.Sin(per))
                                * 26.132742f;
                            }
                        }
                    }
                    else
                    {
                        if (_Unit_To_Animate == -1)
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            for (int x = 0; x < Parent._Text.Length; x++)
                            {
                                Parent._Text_Animation[x].Scale += (ScaleSpeed * (float)Math.Sin(per))
                                * 26.132742f;
                            }
                        }
                        else
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            Parent._Text_Animation[_Unit_To_Animate].Scale += (ScaleSpeed * (float)Math.Sin(per))
                                * 26.132742f;
                        }
                    }
                }
            }
            // Runs after the scale step, so each step uses the LifeTime from before this frame's
            // dt is added.
            base.Update(dt);
        }

        /// <summary>
        /// AnimationEngine calls this once LifeTime reaches Duration with no effect set. It
        /// overwrites the summed sine steps with the exact EndScale.
        /// </summary>
        public override void Complete()
        {
            if (_Unit_To_Animate == -1)
            {
                per = LifeTime / Duration * (float)Math.PI;
                for (int x = 0; x < Parent._Text.Length; x++)
                {
                    Parent._Text_Animation[x].Scale = EndScale;
                }
            }
            else
            {
                per = LifeTime / Duration * (float)Math.PI;
                Parent._Text_Animation[_Unit_To_Animate].Scale = EndScale;
            }

            base.Complete();
        }

    }
}
