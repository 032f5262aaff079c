/*
 * Plays an animation stored as a horizontal strip of equal-width frames in one texture. The
 * constructor derives the frame width and the frame count. Every Draw overload first runs the same
 * timing step: it moves the current frame on by at most one when the delay, in milliseconds, has
 * passed since the last advance. It then draws that frame's slice of the sheet. The DrawFrame
 * overloads draw a chosen frame without touching the timer, and Pause, SetFrame and ChangeDelay
 * change the state that Draw reads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BelreRo
{
    public class AnimatedTexture2D
    {
        /// <summary>
        /// Upper bound on the frames that are cycled; larger counts passed to the constructor are
        /// clamped to it.
        /// </summary>
        const int maxframes = 30;
        int numberofframes = 1;
        public Texture2D sprite;
        /// <summary>
        /// Width of one frame in pixels; each source rectangle starts at the frame index times this
        /// value.
        /// </summary>
        int width;
        int curframe = 0;
        /// <summary>
        /// Game time in milliseconds of the last frame advance; it starts at 0, so the first
        /// advance happens once total game time reaches delay.
        /// </summary>
        double lasttime;
        float delay;

        public int FrameWidth
        {
            get { return width; }
        }

        /// <summary>
        /// Width of the whole sheet, not of one frame; see FrameWidth.
        /// </summary>
        public int Width
        {
            get { return sprite.Width; }
        }
        public int Height
        {
            get { return sprite.Height; }
        }

        public int getframe
        {
            get { return curframe; }
        }

        public float getdelay
        {
            get { return delay; }
        }




        /// <summary>
        /// When false, the Draw overloads keep showing curframe without advancing it.
        /// </summary>
        public bool animate = true;

        /// <summary>
        /// load a sprite sheet animation from a texture and number of frames
        /// </summary>
        public AnimatedTexture2D(Texture2D loadtexture, int numofframes, float framedelay)
        {

            sprite = loadtexture;
            // Integer division: a 100-pixel sheet with 3 frames gives 33-pixel frames, and its
            // last pixel column is never drawn; a count of 0 throws DivideByZeroException. The
            // width uses the count before clamping, so a 40-frame sheet keeps frames Width/40 wide
            // but only the first 30 of them are cycled.
            width = loadtexture.Width / numofframes;
            numberofframes = numofframes;
            if (numberofframes > maxframes)
                numberofframes = maxframes;
            delay = framedelay;
        }

        public void Pause()
        {
            // Toggles rather than sets, so a second call resumes the animation.
            animate = !animate;
        }

        public void ChangeDelay(float newdelay)
        {
            delay = newdelay;
            // The 80 ms minimum is enforced here only; the constructor accepts any delay.
            if (delay < 80)
                delay = 80;
        }

        public void SetFrame(int theframenum)
        {
            // Out-of-range values are clamped to 0..numberofframes-1 rather than rejected.
            curframe = theframenum;
            if (curframe >= numberofframes)
                curframe = numberofframes - 1;
            if (curframe < 0)
                curframe = 0;
        }

        /// <summary>
        /// draw the sprite to spritebatch at position x,y
        /// </summary>
        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col)
        {
            if (animate)
            {
                // At most one frame per call: with delay 100, calls at 100 ms and then 350 ms step
                // from frame 0 to 1 and then to 2, without catching up on the time in between.
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    // Wraps to the first frame after the last, so the animation loops.
                    if (curframe >= numberofframes)
                        curframe = 0;
                }
            }

            // The destination keeps the frame's unscaled size at the rounded position, and the
            // source rectangle selects the current frame's column.
            spritebatch.Draw(sprite, new Rectangle(System.Convert.ToInt32(pos.X), System.Convert.ToInt32(pos.Y), width, sprite.Height), new Rectangle(curframe * width, 0, width, sprite.Height), col);
        }

        /// <summary>
        /// Draws the given frame without advancing the timer; renderframe is used as given and is
        /// not clamped to the frame count.
        /// </summary>
        public void DrawFrame(byte renderframe, ref SpriteBatch spritebatch, Vector2 pos, Color col)
        {
            spritebatch.Draw(sprite, new Rectangle(System.Convert.ToInt32(pos.X), System.Convert.ToInt32(pos.Y), width, sprite.Height), new Rectangle(renderframe * width, 0, width, sprite.Height), col);
        }

        public void DrawFrame(byte renderframe, ref SpriteBatch spritebatch, Vector2 pos, Color col, Vector2 center, float rotation)
        {
            // center is the rotation origin, in pixels of the source frame.
            spritebatch.Draw(sprite, new Rectangle(System.Convert.ToInt32(pos.X), System.Convert.ToInt32(pos.Y), width, sprite.Height), new Rectangle(renderframe * width, 0, width, sprite.Height), col, rotation, center, SpriteEffects.None, 0);
        }

        public void DrawFrame(byte renderframe, ref SpriteBatch spritebatch, Vector2 pos, Color col, float scale)
        {
            // Uses the position-and-scale form of SpriteBatch.Draw, so scale multiplies the frame
            // size from a top-left origin.
            spritebatch.Draw(sprite, pos, new Rectangle(renderframe * width, 0, width, sprite.Height), col, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col, Vector2 Scale)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                        curframe = 0;
                }
            }

            // Only the size is scaled; the position stays as given.
            spritebatch.Draw(sprite, new Rectangle(System.Convert.ToInt32(pos.X), System.Convert.ToInt32(pos.Y), System.Convert.ToInt32(width * Scale.X), System.Convert.ToInt32(sprite.Height * Scale.Y)), new Rectangle(curframe * width, 0, width, sprite.Height), col);
        }

        public void Draw(GameTime time, SpriteBatch spritebatch, Rectangle pos, Color col)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                        curframe = 0;
                }
            }

            // The frame is stretched to fill pos, whatever its aspect ratio.
            spritebatch.Draw(sprite, pos, new Rectangle(curframe * width, 0, width, sprite.Height), col);
        }

        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col, Vector2 Scale, float rotation, SpriteEffects se)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                        curframe = 0;
                }
            }
            // Unlike the non-rotating overloads, this one multiplies the position by Scale too, so
            // pos (10,20) with Scale (2,2) lands at (20,40). The origin is the frame centre in
            // source pixels: a 96-pixel sheet of 3 frames gives sprite.Width/(3*2) = 16 along x,
            // using integer division.
            spritebatch.Draw(sprite, new Rectangle(System.Convert.ToInt32(pos.X * Scale.X), System.Convert.ToInt32(pos.Y * Scale.Y), System.Convert.ToInt32(width * Scale.X), System.Convert.ToInt32(sprite.Height * Scale.Y)), new Rectangle(curframe * width, 0, width, sprite.Height), col, rotation, new Vector2(sprite.Width / (numberofframes * 2), sprite.Height / 2), se, 0);
        }

        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col, float Scale, float rotation, SpriteEffects se)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                        curframe = 0;
                }
            }
            // Works like the Vector2-scale overload, but with one uniform factor, and takes the
            // size from FrameWidth.
            spritebatch.Draw(sprite, new Rectangle(System.Convert.ToInt32(pos.X * Scale), System.Convert.ToInt32(pos.Y * Scale), System.Convert.ToInt32(FrameWidth * Scale), System.Convert.ToInt32(sprite.Height * Scale)), new Rectangle(curframe * width, 0, width, sprite.Height), col, rotation, new Vector2(sprite.Width / (numberofframes * 2), sprite.Height / 2), se, 0);
        }
        public void Draw(GameTime time, SpriteBatch spritebatch, Vector2 pos, Color col, float Scale, Vector2 Pivot, float rotation, SpriteEffects se)
        {
            if (animate)
            {
                if (lasttime + delay <= time.TotalGameTime.TotalMilliseconds)
                {
                    lasttime = time.TotalGameTime.TotalMilliseconds;
                    curframe++;
                    if (curframe >= numberofframes)
                        curframe = 0;
                }
            }
            // Here pos is not scaled, and the caller chooses the pivot in source-frame pixels.
            spritebatch.Draw(sprite, pos, new Rectangle(curframe * width, 0, width, sprite.Height), col, rotation, Pivot, Scale, se, 0);
        }
    }
}
