/*
 * Moves and draws the player, collects bubble tiles and applies timed bonuses. Each Update reads
 * the keyboard and Parent.Pad1 into a per-call velocity, and CheckUpdate then scales it or
 * switches effect flags for the active bonus. Update next eases Col_Rectangle's size toward the
 * bonus target and marks touched tiles in Parent._Tiles as collected. It cancels any axis that
 * would push further into type 6 tiles, then adds the velocity to _Pos and zeroes it. Draw scales
 * the sprite by Col_Rectangle.Width / 64 and reads the timers and flags Update maintains.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using BelreRo;

namespace EvsaVex
{
    public class PlayerClass
    {

        /// <summary>
        /// Top-left of the player in level coordinates; Parent.DrawOffset is added only when
        /// drawing.
        /// </summary>
        public Vector2 _Pos;
        /// <summary>
        /// Pixels to move this Update. It is rebuilt from input each call and zeroed after being
        /// applied, so there is no momentum.
        /// </summary>
        private Vector2 _Vel;

        private KeyboardState kb;
        private AnimatedTexture2D WaitAnimation;

        private Texture2D[] _Sprites;
        private Texture2D[] _Shields;
        /// <summary>
        /// Milliseconds into the five-frame shield loop, wrapped at 500 in Draw and advanced only
        /// while bonus 5 is active.
        /// </summary>
        private float ShieldTimer;
        /// <summary>
        /// Only Width and Height are used, as the player's current size; X and Y stay 0 and the
        /// position comes from _Pos. 64 x 86 is the normal size.
        /// </summary>
        public Rectangle Col_Rectangle = new Rectangle(0, 0, 64, 86);
        private float _SpriteTimer = 0;
        /// <summary>
        /// Milliseconds per frame of the two-frame walk cycle.
        /// </summary>
        private float _FrameLength = 200;
        public byte _Current_Frame = 0;
        private bool _Is_Right_Direction = true;
        private GameEngineClass Parent;

        public float LengthOfBonus = 0;
        /// <summary>
        /// Bonus id read by CheckUpdate, 0 to 10; only one bonus is held at a time.
        /// </summary>
        private byte CurrentBonus = 0;
        private bool Grow = false;
        private bool Shrink = false;
        public bool HaveShield = false;
        public bool SpeedUpEnemys = false;
        public bool SlowDownEnemys = false;
        public bool ShrinkEnemys = false;
        /// <summary>
        /// Set by bonus 8 and cleared only by Reset(), unlike the other effect flags, which
        /// CheckUpdate clears every call.
        /// </summary>
        public bool HaveShrankEnemys = false;

        public byte Lives = 3;

        /// <summary>
        /// Milliseconds of immunity left; while positive, input is ignored and Draw blinks the
        /// sprite.
        /// </summary>
        public float ImmuneTimer = 0;
        /// <summary>
        /// Milliseconds since the last move input; it drives the idle animation from 5000 on.
        /// </summary>
        public float TimeSinceMoved = 0;

        public PlayerClass(GameEngineClass ge)
        {
            Parent = ge;
        }

        public void LoadContent(ContentManager Content)
        {
            _Sprites = new Texture2D[2];
            _Sprites[0] = Content.Load<Texture2D>("imgs\\mobs\\hup1");
            _Sprites[1] = Content.Load<Texture2D>("imgs\\mobs\\hup2");

            _Shields = new Texture2D[5];
            _Shields[0] = Content.Load<Texture2D>("imgs\\mobs\\shield1");
            _Shields[1] = Content.Load<Texture2D>("imgs\\mobs\\shield2");
            _Shields[2] = Content.Load<Texture2D>("imgs\\mobs\\shield3");
            _Shields[3] = Content.Load<Texture2D>("imgs\\mobs\\shield4");
            _Shields[4] = Content.Load<Texture2D>("imgs\\mobs\\shield5");

            WaitAnimation = new AnimatedTexture2D(Content.Load<Texture2D>("imgs\\mobs\\waitanimation"), 5, 200);
        }

        /// <summary>
        /// Full restart: besides position, lives and timers, it drops every bonus effect and grants
        /// 1000 ms of immunity. Col_Rectangle is not reset here; Update eases it back to 64 x 86.
        /// </summary>
        public void Reset()
        {
            _Pos = Parent.StartLoc;
            Lives = 3;
            TimeSinceMoved = 0;
            ImmuneTimer = 1000;

            HaveShield = false;
            HaveShrankEnemys = false;
            Grow = false;
            SpeedUpEnemys = false;
            SlowDownEnemys = false;
            ShrinkEnemys = false;
            Shrink = false;
            ShieldTimer = 0;
            CurrentBonus = 0;
            LengthOfBonus = 0;
            TimeSinceMoved = 0;
        }

        /// <summary>
        /// Repositions without touching bonus state and with no immunity; lives return to 3 only
        /// when KeepLives is false.
        /// </summary>
        public void Reset(bool KeepLives)
        {
            _Pos = Parent.StartLoc;
            if (!KeepLives)
            {
                Lives = 3;
            }
            TimeSinceMoved = 0;
            ImmuneTimer = 0;
        }

        private void MoveLeft()
        {
            _Is_Right_Direction = false;
            // Speeds are a fixed 4 pixels per Update call, not scaled by elapsed time.
            _Vel.X = -4;

            TimeSinceMoved = 0;
        }

        private void MoveRight()
        {
            _Is_Right_Direction = true;
            _Vel.X = 4;

            TimeSinceMoved = 0;
        }

        public void MoveUp()
        {
            _Vel.Y = -4;

            TimeSinceMoved = 0;
        }

        public void MoveDown()
        {
            TimeSinceMoved = 0;

            _Vel.Y = 4;
        }

        /// <summary>
        /// Replaces any running bonus; length is in milliseconds of game time and is counted down
        /// in CheckUpdate.
        /// </summary>
        public void SetBonus(byte id,float length)
        {
            LengthOfBonus = length;
            CurrentBonus = id;
        }

        public void Update(ref GameTime time,GameEngineClass GameEngine)
        {
            kb = Keyboard.GetState();

            // Parent.OnGameOver is called on every Update while Lives is 0, and the rest of Update
            // still runs.
            if (Lives == 0)
            {
                Parent.OnGameOver();
            }

            if (ImmuneTimer > 0)
            {
                ImmuneTimer -= Convert.ToSingle(time.ElapsedGameTime.TotalMilliseconds);
            }

            #region Animation Stuff
            // Below 5000 ms idle, the wait animation is held at frame 0 and the idle time keeps
            // accumulating. At 5000 the animation starts, and once it is animating on frame 4 the
            // idle time resets so the normal sprite returns.
            if (TimeSinceMoved < 5000)
            {
                WaitAnimation.animate = false;
                WaitAnimation.SetFrame(0);
                TimeSinceMoved += Convert.ToSingle(time.ElapsedGameTime.TotalMilliseconds);
            }
            else if (WaitAnimation.animate && WaitAnimation.getframe == 4)
            {
                TimeSinceMoved = 0;
            }
            else
            {
                WaitAnimation.animate = true;
            }
            #endregion

            if (ImmuneTimer <= 0)
            {
                #region Controls
                // 0.2 is the thumbstick dead zone. Opposite directions are checked in turn, so
                // holding both makes right win over left and down win over up.
                if (kb.IsKeyDown(Keys.Left) || Parent.Pad1.ThumbSticks.Left.X < -0.2f || Parent.Pad1.DPad.Left == ButtonState.Pressed)
                {
                    MoveLeft();
                }
                if (kb.IsKeyDown(Keys.Right) || Parent.Pad1.ThumbSticks.Left.X > 0.2f || Parent.Pad1.DPad.Right == ButtonState.Pressed)
                {
                    MoveRight();
                }

                if (kb.IsKeyDown(Keys.Up) || Parent.Pad1.ThumbSticks.Left.Y > 0.2f || Parent.Pad1.DPad.Up == ButtonState.Pressed)
                {
                    MoveUp();
                }

                if (kb.IsKeyDown(Keys.Down) || Parent.Pad1.ThumbSticks.Left.Y < -0.2f || Parent.Pad1.DPad.Down == ButtonState.Pressed)
                {
                    MoveDown();
                }
                #endregion
            }

            // Runs after input so bonus modifiers apply to this frame's velocity; for example,
            // bonus 1 turns 4 into 5.6 pixels.
            CheckUpdate(Convert.ToSingle(time.ElapsedGameTime.TotalMilliseconds));

            // Size eases by 2 in width and 3 in height per Update. Grow example: from 64 x 86,
            // height reaches 128 after 14 steps and is held there, while width reaches 96 after 16
            // steps.
            if (Grow)
            {
                if (Col_Rectangle.Width < 96)
                {
                    Col_Rectangle.Width += 2;
                    if (Col_Rectangle.Height < 128)
                    {
                        Col_Rectangle.Height += 3;
                    }
                    else
                    {
                        Col_Rectangle.Height = 128;
                    }
                }
            }
            else if (Shrink)
            {
                // Shrink example: from 64 x 86, width reaches 32 after 16 steps; height goes 86,
                // 83, ..., 44, 41 and is then set to 42.
                if (Col_Rectangle.Width > 32)
                {
                    Col_Rectangle.Width -= 2;
                    if (Col_Rectangle.Height > 42)
                    {
                        Col_Rectangle.Height -= 3;
                    }
                    else
                    {
                        Col_Rectangle.Height = 42;
                    }



                }
            }
            else if (Col_Rectangle.Width > 64)
            {
                Col_Rectangle.Width -= 2;
                if (Col_Rectangle.Height > 86)
                {
                    Col_Rectangle.Height -= 3;
                }
                else
                {
                    Col_Rectangle.Height = 86;
                }

            }
            else if (Col_Rectangle.Width < 64)
            {
                Col_Rectangle.Width += 2;
                if (Col_Rectangle.Height < 86)
                {
                    Col_Rectangle.Height += 3;
                }
                else
                {
                    Col_Rectangle.Height = 86;
                }

                for (int i = 0; i < Parent._Max_Tile_Hoz; i++)
                {
                    for (int j = 0; j < Parent._Max_Tile_Ver; j++)
                    {
                        //Detects If the Endless Bubble is in the way
                        if (Parent._Tiles[i, j]._Type == 6)
                        {
                            // Each overlapping type 6 tile pushes the player 2 pixels left, then 2
                            // pixels up if it still overlaps, moving it out toward the top left.
                            if (new Rectangle(Convert.ToInt32(_Pos.X), Convert.ToInt32(_Pos.Y), Col_Rectangle.Width, Col_Rectangle.Height).Intersects(new Rectangle(i * Parent._TileWidth, j * Parent._TileHeight, Parent._TileWidth, Parent._TileHeight)))
                            {
                                _Pos.X -= 2;
                            }
                            if (new Rectangle(Convert.ToInt32(_Pos.X), Convert.ToInt32(_Pos.Y), Col_Rectangle.Width, Col_Rectangle.Height).Intersects(new Rectangle(i * Parent._TileWidth, j * Parent._TileHeight, Parent._TileWidth, Parent._TileHeight)))
                            {
                                _Pos.Y -= 2;
                            }
                        }
                    }
                }
            }

            _SpriteTimer += Convert.ToSingle(time.ElapsedGameTime.TotalMilliseconds);

            // Alternates frames 0 and 1 once more than 200 ms have accumulated.
            if (_SpriteTimer > _FrameLength)
            {
                _SpriteTimer = 0;
                _Current_Frame++;
                if (_Current_Frame > 1)
                {
                    _Current_Frame = 0;
                }
            }

            // Number of type 6 tiles the player overlaps now; the second loop compares the moved
            // positions against it.
            int EndlessPoints = 0;
            int _HozEndlessPoints = 0;
            int _VerEndlessPoints = 0;

            //Calculating Endless bubbale points for collision
            for (int i = 0; i < Parent._Max_Tile_Hoz; i++)
            {
                for (int j = 0; j < Parent._Max_Tile_Ver; j++)
                {
                    // Type 6 tiles are only counted here, never collected.
                    if (Parent._Tiles[i, j]._Type == 6)
                    {
                        if (new Rectangle(Convert.ToInt32(_Pos.X), Convert.ToInt32(_Pos.Y), Col_Rectangle.Width, Col_Rectangle.Height).Intersects(new Rectangle(i * Parent._TileWidth, j * Parent._TileHeight, Parent._TileWidth, Parent._TileHeight)))
                        {
                            EndlessPoints++;
                        }
                    }
                    else if (Parent._Tiles[i, j]._Type >= 9 && !Parent._Tiles[i, j]._Collected)
                    {
                        // Types 9 and up are hit-tested over a 2 x 2 tile area. On contact, the
                        // tile and every uncollected tile of its type minus 8 are collected, each
                        // with a flash and no sound; for example, a type 9 tile collects all type
                        // 1 tiles.
                        if (new Rectangle(Convert.ToInt32(_Pos.X), Convert.ToInt32(_Pos.Y), Col_Rectangle.Width, Col_Rectangle.Height).Intersects(new Rectangle(i * Parent._TileWidth, j * Parent._TileHeight, Parent._TileWidth * 2, Parent._TileHeight * 2)) && Parent._Tiles[i, j]._Type >= 9 && !Parent._Tiles[i, j]._Collected)
                        {
                            Parent._Tiles[i, j]._Collected = true;
                            for (int k = 0; k < Parent._Max_Tile_Hoz; k++)
                            {
                                for (int l = 0; l < Parent._Max_Tile_Ver; l++)
                                {
                                    if (Parent._Tiles[k, l]._Type == Parent._Tiles[i, j]._Type - 8 && !Parent._Tiles[k, l]._Collected)
                                    {
                                        Parent._Tiles[k, l]._Collected = true;
                                        Parent.BubbleAnimation.Add(new GameEngineClass.BubbleAnimationClass(Parent.Parent.Content.Load<Texture2D>("imgs\\gui\\bubbleflash"), new Vector2(k * Parent._TileWidth, l * Parent._TileHeight) + Parent.DrawOffset));
                                    }
                                }
                            }
                        }
                    }
                    else if (new Rectangle(Convert.ToInt32(_Pos.X), Convert.ToInt32(_Pos.Y), Col_Rectangle.Width, Col_Rectangle.Height).Intersects(new Rectangle(i * Parent._TileWidth, j * Parent._TileHeight, Parent._TileWidth, Parent._TileHeight)) && Parent._Tiles[i, j]._Type > 0 && !Parent._Tiles[i, j]._Collected)
                    {
                        // Any other uncollected tile with a positive type is collected by touch,
                        // with a sound and a flash at its position.
                        Parent._Tiles[i, j]._Collected = true;

                        Parent.Handler_Sound.EffectSystem.Bubble.Play();
                        Parent.BubbleAnimation.Add(new GameEngineClass.BubbleAnimationClass(Parent.Parent.Content.Load<Texture2D>("imgs\\gui\\bubbleflash"), new Vector2(i * Parent._TileWidth, j * Parent._TileHeight) + Parent.DrawOffset));
                    }

                }
            }

            //Looping through every tile for collision and that shit
            for (int i = 0; i < Parent._Max_Tile_Hoz; i++)
            {
                for (int j = 0; j < Parent._Max_Tile_Ver; j++)
                {
                    // Counts type 6 tiles hit by moving along each axis alone, so a blocked axis
                    // does not stop the other one.
                    if (Parent._Tiles[i, j]._Type == 6) //If the Endless bubble Is in the way
                    {
                        if (new Rectangle(Convert.ToInt32(_Pos.X + _Vel.X), Convert.ToInt32(_Pos.Y), Col_Rectangle.Width, Col_Rectangle.Height).Intersects(new Rectangle(i * Parent._TileWidth, j * Parent._TileHeight, Parent._TileWidth, Parent._TileHeight)))
                        {
                            _HozEndlessPoints++;
                        }
                        if (new Rectangle(Convert.ToInt32(_Pos.X), Convert.ToInt32(_Pos.Y + _Vel.Y), Col_Rectangle.Width, Col_Rectangle.Height).Intersects(new Rectangle(i * Parent._TileWidth, j * Parent._TileHeight, Parent._TileWidth, Parent._TileHeight)))
                        {
                            _VerEndlessPoints++;
                        }
                    }
                }
            }

            //If there's a collision with ENdless on the horizontal
            if (_HozEndlessPoints > EndlessPoints)
            {
                // An axis is cancelled only when moving would overlap more type 6 tiles than now.
                // Example: while overlapping one, a step that would touch two is blocked, while a
                // step touching one or none is allowed, so the player can leave tiles it has grown
                // into.
                _Vel.X = 0;
            }

            //If there's a collision with endless on the verticle
            if (_VerEndlessPoints > EndlessPoints)
            {
                _Vel.Y = 0;
            }

            _Pos += _Vel;

            _Vel = Vector2.Zero;
        }

        public void Draw(ref SpriteBatch sb, ref GameTime time)
        {


            // Blinks during immunity in 100 ms steps: 950 gives 9, which is odd, so the sprite is
            // hidden; 850 gives 8, which is even, so it is shown.
            if (ImmuneTimer <= 0 | ((int)ImmuneTimer / 100 % 2 == 0))
            {
                if (_Is_Right_Direction)
                {
                    if (TimeSinceMoved < 5000)
                    {
                        // Scale follows width, so a width of 96 draws at 1.5 and 32 draws at 0.5.
                        sb.Draw(_Sprites[_Current_Frame], Parent.DrawOffset + _Pos, null, Color.White, 0, Vector2.Zero, Col_Rectangle.Width / 64f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        WaitAnimation.Draw(time, sb, Parent.DrawOffset + _Pos, Color.White, new Vector2(Col_Rectangle.Width / 64f));
                    }

                }
                else
                {
                    if (TimeSinceMoved < 5000)
                    {
                        sb.Draw(_Sprites[_Current_Frame], Parent.DrawOffset + _Pos, null, Color.White, 0, Vector2.Zero, Col_Rectangle.Width / 64f, SpriteEffects.FlipHorizontally, 0);
                    }
                    else
                    {
                        WaitAnimation.Draw(time, sb, Parent.DrawOffset + new Vector2(Col_Rectangle.Width / 2, Col_Rectangle.Height / 2) + _Pos, Color.White, Col_Rectangle.Width / 64f, 0, SpriteEffects.FlipHorizontally);
                    }

                }

            }

            if (HaveShield)
            {
                // ShieldTimer wraps at 500 before indexing, so the frame index is 0 to 4, one
                // frame per 100 ms; for example, 430 shows the fifth frame.
                if (ShieldTimer >= 500)
                {
                    ShieldTimer = 0;
                }
                sb.Draw(_Shields[(int)(ShieldTimer / 100)], Parent.DrawOffset - new Vector2(20, 10) + _Pos, null, Color.White, 0, Vector2.Zero, Col_Rectangle.Width / 64f, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Each call with LengthOfBonus positive clears all effect flags and sets again only those
        /// for CurrentBonus, so the flags reflect just the current bonus and fall off once it
        /// expires.
        /// </summary>
        private void CheckUpdate(float dt)
        {
            if (LengthOfBonus > 0)
            {
                Grow = false;
                Shrink = false;
                #region Bonuss Effects Off
                HaveShield = false;
                SpeedUpEnemys = false;
                SlowDownEnemys = false;
                ShrinkEnemys = false;
                #endregion
                if (CurrentBonus == 0)
                {
                    // Bonus 0 halves speed, and bonus 2 reverses the controls by negating
                    // velocity.
                    _Vel /= 2;
                }
                if (CurrentBonus == 1)
                {
                    _Vel *= 1.4f;
                }
                if (CurrentBonus == 2)
                {
                    _Vel *= -1;
                }
                if (CurrentBonus == 3)
                {
                    Shrink = false;
                    Grow = true;
                }
                if (CurrentBonus == 4)
                {
                    Grow = false;
                    Shrink = true;
                }
                if (CurrentBonus == 5)
                {
                    HaveShield = true;
                    ShieldTimer += dt;
                }
                if (CurrentBonus == 6)
                {
                    SlowDownEnemys = true;
                }
                if (CurrentBonus == 7)
                {
                    SpeedUpEnemys = true;
                }
                if (CurrentBonus == 8)
                {
                    ShrinkEnemys = true;
                    HaveShrankEnemys = true;
                }
                // Bonuses 9 and 10 act once: setting LengthOfBonus to 0 and then subtracting dt
                // leaves it negative, so the next call takes the else branch.
                if (CurrentBonus == 9)
                {
                    for (int i = 0; i < Parent.EnemyPointer; i++)
                    {
                        if (Parent.Enemys[i] != null)
                        {
                            Parent.Enemys[i].Freeze();
                        }
                    }
                    LengthOfBonus = 0;
                }
                if (CurrentBonus == 10)
                {
                    Lives++;
                    LengthOfBonus = 0;
                }
                // Counts the bonus down by elapsed milliseconds; flags set in this call stay on
                // until the next call, even when this takes the length to zero or below.
                LengthOfBonus -= dt;
            }
            else
            {
                Grow = false;
                Shrink = false;
                #region Bonuss Effects Off
                HaveShield = false;
                SpeedUpEnemys = false;
                SlowDownEnemys = false;
                ShrinkEnemys = false;
                #endregion
            }
        }
    }
}
