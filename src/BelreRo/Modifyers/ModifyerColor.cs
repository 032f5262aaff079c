/*
 * Fades the colour of a TextAnimation's units toward a target colour, either on every unit or only
 * on the one at _Unit_To_Animate. Update interpolates while the inherited timing window is open,
 * and Complete sets the final colour before passing on to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BelreRo.Modifyers {
    public class ModifyerColor : BaseModifyer {
        Color EndColor;
        Color StartColor;
        public ModifyerColor(TextAnimation BaseAnim, Color End_Color, float Start_Time, float Life_Time, ModifyerEffects Mod) {
            Parent = BaseAnim;
            StartTime = Start_Time;
            Duration = Life_Time;
            LifeTime = 0;
            // The start colour is read once from unit 0 and used for every unit.
            StartColor = Parent._Text_Animation[0].Colour;
            EndColor = End_Color;
            _Unit_To_Animate = -1;
            Effect = Mod;
        }
        public override void Update(float dt) {
            if (Delay >= StartTime && LifeTime <= Duration) {
                if (this._Unit_To_Animate == -1) {
                    // per is the elapsed fraction: LifeTime 250 of Duration 1000 gives 0.25, a
                    // quarter of the way to EndColor.
                    per = LifeTime / Duration;
                    for (int a = 0; a < Parent._Text.Length; a++) {
                        Parent._Text_Animation[a].Colour = Color.Lerp(StartColor, EndColor, per);

                    }
                }
                else {
                    per = LifeTime / Duration;
                    Parent._Text_Animation[_Unit_To_Animate].Colour = Color.Lerp(StartColor, EndColor, per);
                }
            }
            base.Update(dt);
        }
        public override void Complete() {
            if (this._Unit_To_Animate == -1) {
                per = LifeTime / Duration;
                for (int a = 0; a < Parent._Text.Length; a++) {
                    Parent._Text_Animation[a].Colour = EndColor;

                }
            }
            else {
                per = LifeTime / Duration;
                Parent._Text_Animation[_Unit_To_Animate].Colour = EndColor;
            }
            base.Complete();
        }
    }
}
