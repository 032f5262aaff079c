using Microsoft.Xna.Framework;
using System;

namespace BelreRo.Modifyers
{
    //most things work on a sinye wave

    //mins this for x and y ajust for the width and hight this where it stops for the unit or of it is whele lettter array
    //reverse alters the x or y so it as a little more work had to take it back

    //mosta used for texdt movement

    //realty simple data stuff work out the disnace in x and x and how long should it take thats is the target where should it steop 
    //this is the movment /startpoing /endpoing/dues and effect

    public class ModifyerMovement : BaseModifyer
    {
        private Vector2 StartPos;
        private Vector2 EndPos;
        private Vector2 Vel;

        /// <summary>
        /// Moves the whole text by changing _Pos. Vel is the full distance over Duration: (0,0) to
        /// (100,0) over 1000 gives (0.1,0).
        /// </summary>
        public ModifyerMovement(TextAnimation BaseAnim, Vector2 End_Pos, float Start_Time, float Life_Time, ModifyerEffects Mod)
        {
            Parent = BaseAnim;
            EndPos = End_Pos;
            StartPos = BaseAnim._Pos;
            StartTime = Start_Time;
            Duration = Life_Time;
            Effect = Mod;
            _Unit_To_Animate = -1;
            Vel = (End_Pos - StartPos) / Duration; //find out how much of a nudge it needs per frame
        }

        /// <summary>
        /// Moves one letter; End_Pos is an offset from _Pos, since Complete writes it into
        /// _Pos_Off_Set.
        /// </summary>
        public ModifyerMovement(TextAnimation BaseAnim, Vector2 End_Pos, float Start_Time, float Life_Time, int unit, ModifyerEffects Mod)
        {
            Parent = BaseAnim;
            EndPos = End_Pos;
            StartPos = BaseAnim._Text_Animation[unit]._Pos_Off_Set;
            StartTime = Start_Time;
            Duration = Life_Time;
            Effect = Mod;
            _Unit_To_Animate = unit;
            Vel = (End_Pos - StartPos) / Duration;
        }

        public override void Update(float dt)
        {
            if (Delay >= StartTime)
            {
                //whole text
                if (_Unit_To_Animate == -1)
                {
                    //reverse check
                    if (Effect == ModifyerEffects.Reverse)
                    {
                        if (IsReversing)
                        {
                            // per maps LifeTime 0..Duration onto 0..π, so sin rises from 0 to 1
                            // and back and the steps are largest mid-way. The step is not scaled
                            // by dt, so the distance covered depends on how many updates run.
                            per = LifeTime / Duration * (float)Math.PI;
                            //of is reversing reverse the x and y position
                            Parent._Pos +=
                            (-Vel * (float)Math.Sin(per))
                            * 26.132742f; 
                        }
                        else
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            Parent._Pos +=
                           (Vel * (float)Math.Sin(per))
                           * 26.132742f;
                        }
                    }
                    else
                    {
                        // For Repeat, LifeTime wraps back under Duration, so the text keeps moving
                        // the same way every cycle.
                        if (LifeTime < Duration)
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            Parent._Pos +=
                            (Vel * (float)Math.Sin(per))
                            * 26.132742f;
                        }
                    }
                }
                else//if only one unit
                {
                    if (Effect == ModifyerEffects.Reverse)  //done it again if reverse
                    {
                        if (IsReversing)
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            Parent._Text_Animation[_Unit_To_Animate]._Pos_Off_Set +=
                                (-Vel * (float)Math.Sin(per))
                                * 26.132742f;
                        }
                        else
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            Parent._Text_Animation[_Unit_To_Animate]._Pos_Off_Set +=
                                (Vel * (float)Math.Sin(per))
                                * 26.132742f;
                        }
                    }
                    else // if normal 
                    {
                        if (LifeTime < Duration) //if lifetime is under time than add
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            Parent._Text_Animation[_Unit_To_Animate]._Pos_Off_Set +=
                                (Vel * (float)Math.Sin(per))
                                * 26.132742f;
                        }
                    }
                }
            }
            base.Update(dt);
        }

        /// <summary>
        /// Sets the exact end position, dropping wherever the eased steps reached.
        /// </summary>
        public override void Complete()
        {
            //if statments set pos to the pos once animation has been complaeted
            if (_Unit_To_Animate == -1)
            {
                per = LifeTime / Duration * (float)Math.PI;
                Parent._Pos = EndPos;
            }
            else
            {
                per = LifeTime / Duration * (float)Math.PI;
                Parent._Text_Animation[_Unit_To_Animate]._Pos_Off_Set = EndPos;
            }
            base.Complete();
        }
    }
}
