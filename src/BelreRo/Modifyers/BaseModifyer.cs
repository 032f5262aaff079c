using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BelreRo.Modifyers
{
    //holds the start and end time as well as the target text is when it stops and starts
    public class BaseModifyer
    {
        public TextAnimation Parent;
        public float LifeTime; //start place for counter
        public ModifyerEffects Effect; //what effects to apply to itg
        public bool IsReversing; //if is reversing it play bone so the animaion .... reverse 
        public float StartTime; // when it starts
        public float Duration; //how lon gin ms its lasts 
        public int _Unit_To_Animate; //disides what letter would you like to animate 
        public float Delay; // how long do you want to wait so you can animate one thing after another not the same but you can
        public float per; //how far along the animation is

        public BaseModifyer()
        {
            LifeTime = 0;
        }

        /// <summary>
        /// Delay counts up by dt until it reaches StartTime, so StartTime is the wait and LifeTime
        /// does not move until it is over.
        /// </summary>
        public virtual void Update(float dt)
        {
            if (Delay < StartTime)
            {
                Delay += dt;
                return;
            }

            // In Reverse, LifeTime runs from 0 to Duration and back; the flips are checked before
            // the step, so it can pass either end by up to one dt.
            if (ModifyerEffects.Reverse == Effect)
            {
                if (LifeTime > Duration) //if to long reverse
                {
                    IsReversing = true;
                }
                if (LifeTime < 0) //if to short reverse
                {
                    IsReversing = false;
                }
                if (IsReversing) //if reverseing back up
                {
                    LifeTime -= dt;
                }
                else //if forward
                {
                    LifeTime += dt;
                }
            }
            else //if not reverse than just do normal
            {
                // With no effect LifeTime keeps growing; the engine drops the mod once it reaches
                // Duration.
                LifeTime += dt; //add to lifetime

                if (Effect == ModifyerEffects.Repeat)//if repeat check
                {
                    if (LifeTime > Duration) //if over time than resett and don from start agian
                    {
                        // Duration 1000 and LifeTime 1030 leaves 30.
                        LifeTime -= Duration; //-= as it more than might wont to reset ecact on end point
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing here; subclasses snap their value to its end.
        /// </summary>
        public virtual void Complete()
        { }
    }
}
