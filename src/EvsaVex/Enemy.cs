using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using BelreRo;

namespace EvsaVex
{
    //this class is for all enimys that ulta on the screen
    public class EnemyClass
    {
        /// <summary>
        /// Enemy ids other than 1 to 5 match no branch in Update, so such enemies never bounce off
        /// tiles.
        /// </summary>
        public Vector2 _Pos; //this is the point you want it to be in
        Vector2 _Vel;  //how much te move part per frame
        /// <summary>
        /// One shared generator gives enemies created close together different angles, since
        /// separate Random instances built at the same moment can share a seed.
        /// </summary>
        static Random Rd = new Random(); //what random method to use
        GameEngineClass Parent; //link back to main calss
        Rectangle _ColArea; //what how you know where it is as a rectangle
        public AnimatedTexture2D Sprite; //the sprite of what you want to draw six anmitmaiton frames for moveing and only one for other wise
        public byte _Id; //set if this is a diffent enemys if its one its a normial bubble so it bounchs of the walls from 2-5 different type
        float timer; //so you no how long you have waited
        float TimeToMove; //wait for how log should it not be moved
        bool canmove = true;//can move if true is

        public EnemyClass(GameEngineClass theparent, int id, ContentManager Content)
        {
            Parent = theparent; //as you see tell it what parent is
            float Angle = (float)(Rd.NextDouble() * (Math.PI * 2.0)); //or all rounded the circle angle
            // Rotating (0,4) keeps the speed at 4 px per Update in any direction; angle 0 gives
            // (0,4), straight down.
            _Vel = Vector2.Transform(new Vector2(0, 4), Matrix.CreateRotationZ(Angle)); //make and by transform make x and y the right way
            _Id = (byte)id; //id is an int so make it byte
            //this is where it pick the right vertion atm is bad way of doing it but fast
            if (id == 3 || id == 2)
            {
                // Ids 2 and 3 use 2 frames, 4 and 5 use 4, and every other id uses 3. The texture
                // "imgs/enemys/en" plus the id must exist, or Content.Load throws.
                Sprite = new AnimatedTexture2D(Content.Load<Texture2D>("imgs/enemys/en" + id), 2, 200);
            }
            else if (id == 5)
            {
                Sprite = new AnimatedTexture2D(Content.Load<Texture2D>("imgs/enemys/en" + id), 4, 200);  
            }
            else if (id == 4)
            {
                Sprite = new AnimatedTexture2D(Content.Load<Texture2D>("imgs/enemys/en" + id), 4, 200);
            }
            else
            {
                Sprite = new AnimatedTexture2D(Content.Load<Texture2D>("imgs/enemys/en" + id), 3, 200);
            }
            
            timer = 0; //as you type 0
            // Frames lie side by side, so the box is one frame wide and the full texture high,
            // anchored at the top-left corner _Pos.
            _ColArea.Width = Sprite.FrameWidth; //the width of one frame
            _ColArea.Height = Sprite.Height; //set the hight
        }

        /// <summary>
        /// Movement and player contact stop for 5000 ms while Update counts TimeToMove down by
        /// elapsed milliseconds. Draw shows a frozen enemy tinted blue and not animating.
        /// </summary>
        public void Freeze() //the bonus item calss it this
        {
            canmove = false; //stop in place
            TimeToMove = 5000; //set for 5sec 
        }

        //how you tell it to go back to the start loction and or start over
        public void Reset(ref Vector2 pos)
        {
            // TimeToMove and canmove are left alone, so a frozen enemy stays frozen through a
            // respawn. Clearing timer restarts the chase interval of types 3 and 5.
            timer = 0; //so it dose waite to long
            _Pos = pos; //set in the new position
            //pick a new vel or it will go for the last rote u gave it 
            float Angle = (float)(Rd.NextDouble() * (Math.PI * 2.0)); 
            // Speed returns to 4 here even for types 3 and 5, until their next aim.
            _Vel = Vector2.Transform(new Vector2(0, 4), Matrix.CreateRotationZ(Angle));
            //set add new with reset of incase that bugs
            _ColArea.Width = Sprite.FrameWidth;
            _ColArea.Height = Sprite.Height;
        }

        /// <summary>
        /// The engine calls this only while the player is not immune.
        /// </summary>
        public void Update(ref GameTime time)
        {

            //this is the canmove zone or where time
            if (TimeToMove > 0) //if is bigger than zero should not more right
            { TimeToMove -= (float)time.ElapsedGameTime.TotalMilliseconds; //if it less 
            }
            else
            {
                // canmove returns on the first Update after TimeToMove has reached zero or below.
                // TimeToMove starts at 0, so a new enemy moves at once.
                canmove = true;
            }

            if (Parent.PlayerOne.ShrinkEnemys) //if player picked it up then shrink
            {
                // Integer halving keeps the top-left corner, so a 48x40 box becomes 24x20.
                _ColArea.Width = Sprite.FrameWidth / 2; //half it
                _ColArea.Height = Sprite.Height / 2;
            }
            else
            {
                _ColArea.Width = Sprite.FrameWidth; //else make it back to normal
                _ColArea.Height = Sprite.Height;
            }

            //this is where the hit detection about the thngs in the map
            //make 4 ints for where to look
            int left;
            int right;
            int bottom;
            int top;
            //and 3 for counting the hits
            int HitNow_Bounce = 0;
            int HitHoz_Bounce = 0;
            int HitVer_Bounce = 0;

            //left = leftmast tile / tile hight and we have the x 
            left = Convert.ToInt32(_Pos.X / Parent._TileWidth) - 1;
            //for y we do the same but for tiles
            top = Convert.ToInt32(_Pos.Y / Parent._TileHeight) - 1;
            right = left + 3;
            //and one for bottom
            bottom = top + 3;

            //keep them inside the map !fences!

            if (right > Parent._Max_Tile_Hoz)
            { right = Parent._Max_Tile_Hoz - 1; }

            if (left < 0) //left has to 0 if minus dose not exist
            { left = 0; }

            if (bottom > Parent._Max_Tile_Ver)
            { bottom = Parent._Max_Tile_Ver - 1; }

            if (top < 0)
            { top = 0; }

            if (canmove)
            {
                // The enemy box rounds its position with Convert.ToInt32, while the player box
                // truncates with a cast, so the two can differ by a pixel. Only a moving enemy can
                // touch the player.
                if (new Rectangle(Convert.ToInt32(_Pos.X), Convert.ToInt32(_Pos.Y), _ColArea.Width, _ColArea.Height).Intersects(new Rectangle((int)Parent.PlayerOne._Pos.X, (int)Parent.PlayerOne._Pos.Y, Parent.PlayerOne.Col_Rectangle.Width, Parent.PlayerOne.Col_Rectangle.Height)))
                {
                    // A shield absorbs one hit. It and the bonus length are cleared, and only this
                    // enemy is frozen for 5000 ms, which also keeps it from hitting again while
                    // frozen.
                    if (Parent.PlayerOne.HaveShield)
                    {
                        Parent.PlayerOne.HaveShield = false;
                        Parent.PlayerOne.LengthOfBonus = 0;
                        canmove = false;
                        TimeToMove = 5000;
                    }
                    //player hits an enemy and what to do
                    else if (Parent.PlayerOne.ImmuneTimer <= 0)
                    {
                        //whenever you get hit the enimys go back to the start and flash there
                        for (int i = 0; i < Parent.EnemyPointer; i++)
                        {
                            if (Parent.Enemys[i] != null)
                            {
                                // Enemys and Level_Editor_Enemys_StartLoc are parallel by index,
                                // so slot i always respawns at start i.
                                Parent.Enemys[i].Reset(ref Parent.Level_Editor_Enemys_StartLoc[i]);
                            }
                        }
                        for (int i = 0; i < Parent.EnemyPointer; i++)
                        {
                            if (Parent.Enemys[i] != null)
                            {
                                // Flashes are staggered 50 ms per slot, so slot 3 flashes after
                                // 150 ms.
                                Parent.BubbleAnimation.Add(new GameEngineClass.BubbleAnimationClass(Parent.Parent.Content.Load<Texture2D>("imgs/gui/flashani"), Parent.Level_Editor_Enemys_StartLoc[i] + Parent.DrawOffset, 50 * i));
                            }
                        }
                        // ImmuneTimer is written both before and after PlayerOne.Reset, and Lives
                        // is read before it. This block therefore leaves 1000 ms of immunity and
                        // one life fewer, whatever Reset does. While the player is immune the
                        // engine skips all enemy updates.
                        Parent.PlayerOne.ImmuneTimer = 1000;
                        byte lives = Parent.PlayerOne.Lives;
                        Parent.PlayerOne.Reset();
                        Parent.PlayerOne.Lives = (byte)(lives - 1);
                        Parent.PlayerOne.ImmuneTimer = 1000;
                        // The UFO restarts at x -300 moving right at 5 px per second. It only
                        // turns back at x 1300, so that pass takes 320 s.
                        Parent.Ufo_Pos = new Vector2(-300, 50);
                        Parent.Ufo_Vel = new Vector2(5, 0);
                    }

                }
            }
            //for collision we need to draw a rectangles around the tall object in our case cloud stone tree ect.

            //counts the tiles the enimy is already in
            for (int x = 0; x < Parent._Max_Tile_Hoz; x++)
            {
                // HitNow_Bounce is the baseline. Tiles already overlapped cause no bounce; only a
                // probe that overlaps more tiles than now does. Example: overlapping 1 tile now
                // and 2 after the X step flips X, while 1 after the step does not.
                for (int y = 0; y < Parent._Max_Tile_Ver; y++)
                {
                    // Only non-zero, uncollected tiles block, so a collected tile no longer counts
                    // as a wall.
                    if (Parent._Tiles[x, y]._Type != 0 && !Parent._Tiles[x, y]._Collected)
                    {
                        Rectangle Col_Rectangle = new Rectangle(Convert.ToInt32(_Pos.X), Convert.ToInt32(_Pos.Y), _ColArea.Width, _ColArea.Height);
                        if (Col_Rectangle.Intersects(new Rectangle(x * Parent._TileWidth, y * Parent._TileHeight, Parent._TileWidth, Parent._TileHeight)))
                        {
                            HitNow_Bounce++;
                        }
                    }
                    else if (Parent._Tiles[x, y]._Type > 0)
                    {
                        Parent._Tiles[x, y]._Collected = true;
                    }
                }
            }

            //we call speed up cheack 
            //this deals with speed up and bounce modifyer thats foe the item really
            if (Parent.PlayerOne.SpeedUpEnemys)
            {
                // The velocity is boosted only for the probes, so they test the same 1.5x step
                // applied at the move below. It is divided back afterwards so the stored speed
                // does not compound: 4 becomes 6 for the probes and 4 again after.
                _Vel *= 1.5f;
            }
          
            //this say it manys x or y it pushes it back an hits something
            for (int x = 0; x < Parent._Max_Tile_Hoz; x++)
            {
                for (int y = 0; y < Parent._Max_Tile_Ver; y++)
                {
                    if (Parent._Tiles[x, y]._Type != 0 && !Parent._Tiles[x, y]._Collected)
                    {
                        // Each axis is probed on its own, so X and Y flip independently.
                        Rectangle Col_Rectangle = new Rectangle(Convert.ToInt32(_Pos.X + _Vel.X), Convert.ToInt32(_Pos.Y), _ColArea.Width, _ColArea.Height);
                        if (Col_Rectangle.Intersects(new Rectangle(x * Parent._TileWidth, y * Parent._TileHeight, Parent._TileWidth, Parent._TileHeight)))
                        {
                            HitHoz_Bounce++;
                        }

                        if (new Rectangle(Convert.ToInt32(_Pos.X), Convert.ToInt32(_Pos.Y + _Vel.Y), _ColArea.Width, _ColArea.Height).Intersects(new Rectangle(x * Parent._TileWidth, y * Parent._TileHeight, Parent._TileWidth, Parent._TileHeight)))
                        {
                            HitVer_Bounce++;
                        }
                    }
                }
            }
            //again modifyer
            if (Parent.PlayerOne.SpeedUpEnemys)
            {
                _Vel /= 1.5f;
            }

            //bounce or cheack part of collion
            if (_Id == 1)
            {
                if (HitHoz_Bounce > HitNow_Bounce)
                {
                    _Vel.X *= -1;
                }
                if (HitVer_Bounce > HitNow_Bounce)
                {
                    _Vel.Y *= -1;
                }
            }
            else if (_Id == 2)
            {
                if (HitHoz_Bounce > HitNow_Bounce)
                {
                    _Vel.X *= -1;
                }
                if (HitVer_Bounce > HitNow_Bounce)
                {
                    // Type 2 on a floor or ceiling: moving up, it drops at 3 with 2 sideways
                    // toward the player's side. Moving down, it leaps straight up at 5.
                    if (Parent.PlayerOne._Pos.X < _Pos.X)
                    {
                        if (_Vel.Y < 0)
                        {
                            _Vel.Y = 3;
                            _Vel.X = -2;
                        }
                        else
                        {
                            _Vel.Y = -5;
                            _Vel.X = 0;
                        }
                    }
                    else if (_Vel.Y < 0)
                    {
                        _Vel.Y = 3;
                        _Vel.X = 2;
                    }
                    else
                    {
                        _Vel.Y = -5;
                        _Vel.X = 0;
                    }

                }
            }
            else if (_Id == 4)
            {
                if (HitHoz_Bounce > HitNow_Bounce)
                {
                    // Type 4 on a wall: moving left, it turns right at 3 with 2 vertically toward
                    // the player. Moving right, it goes straight left at 5.
                    if (Parent.PlayerOne._Pos.Y < _Pos.Y)
                    {
                        if (_Vel.X < 0)
                        {
                            _Vel.Y = -2;
                            _Vel.X = 3;
                        }
                        else
                        {
                            _Vel.Y = 0;
                            _Vel.X = -5;
                        }
                    }
                    else if (_Vel.X < 0)
                    {
                        _Vel.Y = 2;
                        _Vel.X = 3;
                    }
                    else
                    {
                        _Vel.Y = 0;
                        _Vel.X = -5;
                    }

                }
                if (HitVer_Bounce > HitNow_Bounce)
                {
                    _Vel.Y *= -1;
                }
            }
            else if (_Id == 3)
            {
                if (HitHoz_Bounce > HitNow_Bounce)
                {
                    _Vel.X *= -1;
                }
                if (HitVer_Bounce > HitNow_Bounce)
                {
                    _Vel.Y *= -1;
                }
                //every 1.5 sec it heads straight for the player
                timer += (float)time.ElapsedGameTime.TotalMilliseconds;

                // Every 1500 ms the heading is replaced by a 5 px per Update aim at the player's
                // position. This runs after the bounce checks, so the new heading is not
                // wall-checked until the next call.
                if (timer > 1500)
                {
                    timer = 0;
                    Vector2 Dir;
                    Dir = new Vector2(Parent.PlayerOne._Pos.X - _Pos.X, Parent.PlayerOne._Pos.Y - _Pos.Y);
                    Dir = Vector2.Normalize(Dir);
                    Dir *= 5;
                    _Vel = Dir;

                }
            }
            else if (_Id == 5)
            {
                //this one keeps following the player slowly
                timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                // The chase heading is set before the bounce checks, so a heading into a wall is
                // flipped in the same call. Setting timer to 0 drops the overshoot, so at about
                // 16.7 ms per Update the aim changes every 200 to 217 ms.
                if (timer > 200)
                {
                    timer = 0;
                    Vector2 Dir;
                    Dir = new Vector2(Parent.PlayerOne._Pos.X - _Pos.X, Parent.PlayerOne._Pos.Y - _Pos.Y);
                    Dir = Vector2.Normalize(Dir);
                    Dir *= 2;
                    _Vel = Dir;
                }
                if (HitHoz_Bounce > HitNow_Bounce)
                {
                    _Vel.X *= -1;
                }
                if (HitVer_Bounce > HitNow_Bounce)
                {
                    _Vel.Y *= -1;
                }
            }

            //applys the movement
            if (canmove)
            {
                // Speed-up wins when both item flags are set. Movement is per Update call and is
                // not scaled by elapsed time.
                if (Parent.PlayerOne.SpeedUpEnemys)
                {
                    _Pos += _Vel * 1.5f;
                }
                else if (Parent.PlayerOne.SlowDownEnemys)
                {
                    _Pos += _Vel / 2;
                }
                else
                {
                    _Pos += _Vel;
                }
            }

            //item 2 thing
            if (Parent.PlayerOne.HaveShrankEnemys && !Parent.PlayerOne.ShrinkEnemys)
            {
                // This runs while the engine still has HaveShrankEnemys set after the shrink ends.
                // The engine clears that flag right after the enemy pass, so each enemy applies it
                // once. Example: a 64x48 frame with velocity (4,0) moves the enemy by (-29.2,
                // -24).
                _Pos -= new Vector2(Sprite.FrameWidth / 2f, Sprite.Height / 2f) - _Vel * 0.7f;
            }
        }
        //this is the drawing the simple bit
        public void Draw(ref SpriteBatch sb, GameTime time)
        {
            if (canmove)
            {
                Sprite.animate = true;
                // The art faces left: moving right flips it, and zero X velocity draws it
                // unflipped.
                if (_Vel.X > 0)
                {
                    Sprite.Draw(time, sb, _Pos + Parent.DrawOffset, Color.White, 1.0f, Vector2.Zero, 0, SpriteEffects.FlipHorizontally);
                }
                else
                {
                    Sprite.Draw(time, sb, _Pos + Parent.DrawOffset, Color.White, 1.0f, Vector2.Zero, 0, SpriteEffects.None);
                }
            }
            else
            {
                Sprite.animate = false;

                if (_Vel.X > 0)
                {
                    Sprite.Draw(time, sb, _Pos + Parent.DrawOffset, Color.Blue, 1.0f, Vector2.Zero, 0, SpriteEffects.FlipHorizontally);
                }
                else
                {
                    Sprite.Draw(time, sb, _Pos + Parent.DrawOffset, Color.Blue, 1.0f, Vector2.Zero, 0, SpriteEffects.None);
                }
            }

        }
    }
}
