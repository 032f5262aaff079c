using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BelreRo.Modifyers;

namespace BelreRo
{
    //this is a bit hard to follow but the idae is to add animation around the letters real simple to apy and its says most of what it does
    //so in simple the set text to font metadata size of text
    //it as number structable to set pos and rot look fairly simple

    //simple as well lits of animation and texhst that animathing
    //add remove or clear all what in the names
    //and a simple update losp to 
    //draw and then draws
    public class TextAnimation
    {
        /// <summary>
        /// _Text and _Text_Animation are read by the same index in Render, so they must stay the
        /// same length; changing _Text alone leaves them out of step.
        /// </summary>
        public string _Text;
        public SpriteFont Font;
        public Vector2 _Pos;
        public TextAnimationUnit[] _Text_Animation;

        /// <summary>
        /// Each letter's offset is the width of the text before it plus half its own size, and its
        /// center is half its own size, so rotation and scale turn about the letter's middle. For
        /// "ab" with 'a' measuring 10x20 and 'b' 12x20, 'a' gets offset (5,10) and 'b' gets
        /// (16,10).
        /// </summary>
        public TextAnimation(SpriteFont GameFont, string text, Vector2 StartPos)
        {
            _Pos = StartPos;
            _Text = text;
            Font = GameFont;
            // Empty text gives an empty array, and the modifier constructors that read unit 0 then
            // throw.
            _Text_Animation = new TextAnimationUnit[text.Length];
            for (int x = 0; x < text.Length; x++)
            {
                _Text_Animation[x] = new TextAnimationUnit(text[x], new Vector2(Font.MeasureString(text.Substring(0, x)).X, 0) + Font.MeasureString(text[x].ToString()) / 2, Font.MeasureString(text[x].ToString()) / 2);
            }
        }

        //this is where the text is stored and how meny slots as well asit metadata
        public struct TextAnimationUnit
        {
            /// <summary>
            /// Units live in an array of structs, so modifiers change them in place through the
            /// index; a unit copied to a local and changed there is not what gets drawn.
            /// </summary>
            private char _T;
            public Vector2 _Pos_Off_Set;
            public float _Rot;
            public Vector2 center;
            public float Scale;
            public Color Colour;

            public TextAnimationUnit(char text, Vector2 offset, Vector2 cent)
            {
                _T = text;
                _Pos_Off_Set = offset;
                _Rot = 0;
                center = cent;
                Scale = 1;
                Colour = Color.White;
            }
        }
    }

    public class AnimationEngine
    {
        List<TextAnimation> Text_Animations = new List<TextAnimation>(); //all the text that gets drawn
        List<BaseModifyer> Modifyers = new List<BaseModifyer>(); //all the mods that animate it

        public AnimationEngine()
        {
        }

        public void Add(TextAnimation ani)
        {
            Text_Animations.Add(ani);
        }

        public void Add(BaseModifyer Mod)
        {
            Modifyers.Add(Mod);
        }

        //removes the text and every mod that works on it
        public void Remove(TextAnimation ani)
        {
            // Removing shifts later mods down, so the for loop skips the one after each removal;
            // the outer loop runs again until a pass removes nothing. Parent is compared by
            // reference.
            bool found = true;
            while (found)
            {
                found = false;
                for (int x = 0; x < Modifyers.Count; x++)
                {
                    if (Modifyers[x].Parent == ani)
                    {
                        Modifyers.Remove(Modifyers[x]);
                        found = true;
                    }
                }
            }
            // Mods are cleared first; removing only the text would leave its mods updating it
            // while it is no longer drawn.
            Text_Animations.Remove(ani);
        }

        //only removes the mods of the text
        public void RemoveMods(TextAnimation ani)
        {
            bool found = true;
            while (found)
            {
                found = false;
                for (int x = 0; x < Modifyers.Count; x++)
                {
                    if (Modifyers[x].Parent == ani)
                    {
                        Modifyers.Remove(Modifyers[x]);
                        found = true;
                    }
                }
            }
        }

        public void ClearAllMods()
        {
            Modifyers.Clear();
        }

        public void ClearAllAni()
        {
            // Mods are kept, so mods of cleared text go on updating it until they are removed too.
            Text_Animations.Clear();
        }

        /// <summary>
        /// dt must be in the same unit as each mod's Duration and StartTime. Mods run in list
        /// order, and several on the same value add up. Only mods with no effect finish here;
        /// Repeat and Reverse mods stay until removed by hand.
        /// </summary>
        public void Update(float dt)
        {
            for (int x = 0; x < Modifyers.Count; x++)
            {
                Modifyers[x].Update(dt);
                //once its done set the end value and get rid of it
                if (Modifyers[x].LifeTime >= Modifyers[x].Duration && Modifyers[x].Effect == ModifyerEffects.None)
                {
                    // Complete runs before removal so the value ends exactly on its target rather
                    // than where the last step left it.
                    Modifyers[x].Complete();
                    Modifyers.Remove(Modifyers[x]);
                    // Keeps the loop on the mod that moved into this slot.
                    x--;
                }
            }
        }

        /// <summary>
        /// sb must already be between Begin and End. Each letter is drawn three times, shadow,
        /// outline, then letter, so the letter lands over the other two; the outline is scaled 1.2
        /// about the center, so it grows evenly around the letter.
        /// </summary>
        public void Render(ref SpriteBatch sb)
        {
            foreach (TextAnimation ani in Text_Animations)
            {
                for (int x = 0; x < ani._Text.Length; x++)
                {
                    //shadow
                    sb.DrawString(ani.Font, ani._Text[x].ToString(), ani._Pos + ani._Text_Animation[x]._Pos_Off_Set + new Vector2(6, 6), new Color(0, 0, 0, 128), ani._Text_Animation[x]._Rot, ani._Text_Animation[x].center, ani._Text_Animation[x].Scale, SpriteEffects.None, 0);
                    //outline
                    sb.DrawString(ani.Font, ani._Text[x].ToString(), ani._Pos + ani._Text_Animation[x]._Pos_Off_Set + new Vector2(1, 1), Color.DarkBlue, ani._Text_Animation[x]._Rot, ani._Text_Animation[x].center, ani._Text_Animation[x].Scale * 1.2f, SpriteEffects.None, 0);
                    //the letter
                    sb.DrawString(ani.Font, ani._Text[x].ToString(), ani._Pos + ani._Text_Animation[x]._Pos_Off_Set, ani._Text_Animation[x].Colour, ani._Text_Animation[x]._Rot, ani._Text_Animation[x].center, ani._Text_Animation[x].Scale, SpriteEffects.None, 0);
                }
            }
        }
    }
}
