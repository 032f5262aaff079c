/*
 * Loads three sizes of one sprite font through the content manager at construction and exposes
 * them as public fields.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace EvsaVex
{
    public class FontClass
    {
        public SpriteFont DebugFont;
        public SpriteFont DebugFontLarge;
        public SpriteFont DebugFontExtraLarge;

        public FontClass(ContentManager Content)
        {
            DebugFont = Content.Load<SpriteFont>(@"fonts\kootenay");
            DebugFontLarge = Content.Load<SpriteFont>(@"fonts\kootenaylarge");
            DebugFontExtraLarge = Content.Load<SpriteFont>(@"fonts\kootenayextralarge");
        }
    }
}
