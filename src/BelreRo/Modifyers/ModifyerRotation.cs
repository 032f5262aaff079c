using Microsoft.Xna.Framework;
using System;

namespace BelreRo.Modifyers
{
    // in some places you want to tell it to do but he is more general to do not only that but alos the letters rottion
    //and also if you wnat to know why this all in radians so make form one thing to another you have to add up but faliry simple about of work for the things we doing

    //for the rotation or the zooming one just change noted parts in this code
    //as you can see it the same pattern for lots diffent aminations

    //moydifyer detals
    //start  and end rot / end start detail (seconds) / unit to animate / effects 

    public class ModifyerRotation : BaseModifyer
    {
        private float StartRot;
        private float EndRot;
        private float Rot_Speed;

        /// <summary>
        /// The start rotation is read from letter 0 and used for every letter. Rot_Speed is in
        /// radians over Duration: 0 to π over 2000 gives about 0.00157.
        /// </summary>
        public ModifyerRotation(TextAnimation BaseAnim, float End_Rotation, float Start_Time, float Life_Time, ModifyerEffects Mod)
        {
            Parent = BaseAnim;
            StartRot = Parent._Text_Animation[0]._Rot;
            EndRot = End_Rotation;
            StartTime = Start_Time;
            Duration = Life_Time;
            LifeTime = 0;
            //tec part need to do some maths for this to work to calc how far to mover per frame
            Rot_Speed = (End_Rotation - StartRot) / Duration; // i could have aded a get distance to this it would truke the same
            _Unit_To_Animate = -1;
            Effect = Mod;
        }

        public ModifyerRotation(TextAnimation BaseAnim, float End_Rotation, float Start_Time, float Life_Time, int unit, ModifyerEffects Mod)
        {
            Parent = BaseAnim;
            StartRot = Parent._Text_Animation[unit]._Rot;
            EndRot = End_Rotation;
            StartTime = Start_Time;
            Duration = Life_Time;
            LifeTime = 0;
            Rot_Speed = (End_Rotation - StartRot) / Duration;
            _Unit_To_Animate = unit;
            Effect = Mod;
        }

        public override void Update(float dt)
        {
            if (Delay >= StartTime)
            {
                // Reverse has no LifeTime limit, so it steps for as long as the mod lives,
                // backwards while IsReversing.
                if (ModifyerEffects.Reverse == Effect)
                {
                    if (IsReversing)
                    {
                        if (_Unit_To_Animate == -1)
                        {
                            // Every letter gets the same step, since per depends only on LifeTime.
                            for (int x = 0; x < Parent._Text.Length; x++)
                            {
                                per = LifeTime / Duration * (float)Math.PI;
                                Parent._Text_Animation[x]._Rot += (-Rot_Speed * (float)Math.Sin(per)) * 26.132742f;
                            }
                        }
                        else
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            Parent._Text_Animation[_Unit_To_Animate]._Rot += (-Rot_Speed * (float)Math.Sin(per)) * 26.132742f;
                        }
                    }
                    else
                    {
                        if (_Unit_To_Animate == -1)
                        {
                            for (int x = 0; x < Parent._Text.Length; x++)
                            {
                                per = LifeTime / Duration * (float)Math.PI;
                                Parent._Text_Animation[x]._Rot += (Rot_Speed * (float)Math.Sin(per)) * 26.132742f;
                            }
                        }
                        else
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            Parent._Text_Animation[_Unit_To_Animate]._Rot += (Rot_Speed * (float)Math.Sin(per)) * 26.132742f;
                        }
                    }
                }
                else
                {
                    // Repeat passes even when LifeTime is not under Duration, and each cycle adds
                    // rotation on top of the last.
                    if (LifeTime < Duration || Effect == ModifyerEffects.Repeat)
                    {
                        if (_Unit_To_Animate == -1)
                        {
                            for (int x = 0; x < Parent._Text.Length; x++)
                            {
                                per = LifeTime / Duration * (float)Math.PI;
                                Parent._Text_Animation[x]._Rot += (Rot_Speed * (float)Math.Sin(per)) * 26.132742f;
                            }
                        }
                        else
                        {
                            per = LifeTime / Duration * (float)Math.PI;
                            Parent._Text_Animation[_Unit_To_Animate]._Rot += (Rot_Speed * (float)Math.Sin(per)) * 26.132742f;
                        }
                    }
                }
            }
            base.Update(dt);
        }

        /// <summary>
        /// Sets EndRot exactly, for one letter or for all.
        /// </summary>
        public override void Complete()
        {
            //ths is where is also gets compleatted if uneq for a spefic unit down to set the last pos in a weird case some might shoots off in the wrong way if not or its 
            if (_Unit_To_Animate == -1)
            {
                for (int x = 0; x < Parent._Text.Length; x++)
                {
                    per = LifeTime / Duration * (float)Math.PI;
                    Parent._Text_Animation[x]._Rot = EndRot;
                }
            }
            else
            {
                per = LifeTime / Duration * (float)Math.PI;
                Parent._Text_Animation[_Unit_To_Animate]._Rot = EndRot;
            }
            base.Complete();
        }

    }
}
