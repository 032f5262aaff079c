/*
 * Drives one screen's worth of game state each frame, switching between a title menu, a tile level
 * editor and live play according to the GameMode and LevelEditorMode flags. Update reads the
 * keyboard and game pad once, advances whichever mode is active and then stores those inputs as
 * last-frame values so that later presses can be edge-detected. Draw makes the same mode choice
 * and renders through two sprite batches, one for the world and one for the GUI drawn over it. The
 * tile grid, enemy slots, UFO, bonuses, water timers and level-complete fade are fields shared by
 * both passes, so Update is expected to run before Draw each frame. LoadContent must run before
 * the first Draw, because every texture array is filled there.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using System;
using System.IO;
using System.Collections.Generic;

namespace EvsaVex
{
    public class GameEngineClass
    {
        // Textures
        public Texture2D[] _Textures_Tiles;

        // Variables
        public TileStruct[,] _Tiles;
        /// <summary>
        /// Two batches let the world and the GUI each run their own Begin/End pair; guiBatch is
        /// always ended after gameBatch, so lives, menus and message boxes sit on top of the map.
        /// </summary>
        public SpriteBatch gameBatch, guiBatch;
        /// <summary>
        /// Level number used to build the editor's "levelN.lvl" file name; the editor keys keep it
        /// at 1 or higher.
        /// </summary>
        public int CurrentLevel = 1;
        /// <summary>
        /// Both false shows the title menu; LevelEditorMode with GameMode false runs the editor;
        /// GameMode true runs play even while LevelEditorMode is still set, which is how the
        /// editor's test key jumps into play.
        /// </summary>
        public bool GameMode = false, LevelEditorMode = false;
        /// <summary>
        /// Screen position of tile (0,0); with 36 by 18 tiles of 32 pixels the grid spans x 64 to
        /// 1216 and y 100 to 676.
        /// </summary>
        public Vector2 DrawOffset = new Vector2(64, 100);

        /// <summary>
        /// Number of tile textures found on disk, recounted in LoadContent; it sizes the tile
        /// texture array and the editor toolbar, so every stored tile type must be below it.
        /// </summary>
        private int _Max_Tile_Id = 1;

        public int _TileWidth = 32;
        public int _TileHeight = 32;

        /// <summary>
        /// Grid size in tiles; the constructor's allocation and every loop over _Tiles use these
        /// bounds.
        /// </summary>
        public int _Max_Tile_Hoz = 36;
        public int _Max_Tile_Ver = 18;

        public byte[] Bonuses = new byte[11];
        /// <summary>
        /// Eleven bonus textures are loaded, while the UFO only ever hands BonusClass a type from 0
        /// to 9.
        /// </summary>
        public Texture2D[] Texture_Bonuses = new Texture2D[11];

        //mouse variables
        private MouseState GameMouse, LastGameMouse;
        private Texture2D _Texture_Mouse; // mouse sprite
        private Texture2D _Texture_ToolBar; //the tool bar sprite for the lvl editor
        private Texture2D _Texture_Down_Arrow; // the pointer on the tool bar to the selected item sprite

        // players vars
        public PlayerClass PlayerOne;
        /// <summary>
        /// Player spawn in grid pixels (column and row times 32, before DrawOffset is added);
        /// (-1,-1) means unset, and the editor draws the marker only when X is not negative.
        /// </summary>
        public Vector2 StartLoc;

        //enimys
        public EnemyClass[] Enemys;
        public int MaxEnemys = 10;
        /// <summary>
        /// Count of enemy slots in use; slots below it can be null after editor deletions and are
        /// refilled before it grows, and every enemy loop stops here rather than at MaxEnemys.
        /// </summary>
        public byte EnemyPointer = 0;
        /// <summary>
        /// Spawn positions in grid pixels, parallel to Enemys by index; used to reset enemies and
        /// to place their flash effects.
        /// </summary>
        public Vector2[] Level_Editor_Enemys_StartLoc;
        /// <summary>
        /// Enemy type given to enemies placed in the editor, kept between 1 and 5 by the Up and
        /// Down keys.
        /// </summary>
        public byte Current_Enemy_Selected = 1;

        /// <summary>
        /// Supplies the graphics device for both batches and the content manager used for late
        /// loads such as the flash animation.
        /// </summary>
        public Game1 Parent;
        public MessageBoxClass Handler_Message;
        public FontClass Handler_Font;
        public GetDeviceClass Handler_Storage_Device;
        public LevelData Handler_Level_Saving_And_Loading;
        public SoundSystem Handler_Sound;
        public PlayerData Handler_Player_Saving_And_Loading;

        /// <summary>
        /// Current and previous pad states; Update copies Pad1 into LastPad1 at its end so that a
        /// press can be detected on the frame it starts.
        /// </summary>
        public GamePadState Pad1, LastPad1;

        /// <summary>
        /// Asks Update to load the save file once the storage handler reports a ready device; it is
        /// cleared before the load is attempted.
        /// </summary>
        public bool LoadPlayerData = false;

        //ufo
        public Vector2 Ufo_Pos = new Vector2(-250, 50), Ufo_Vel = new Vector2(10, 0);
        /// <summary>
        /// UFO patrol state: position, velocity in pixels per second, the X at which it drops a
        /// bonus (-1 once dropped on this pass) and milliseconds since it last turned.
        /// </summary>
        public float Ufo_Drop_Pos = 500f, Ufo_Timer = 0f;

        public Random Rd = new Random();

        public Texture2D Texture_Ufo;

        private Texture2D Texture_Life;

        /// <summary>
        /// While true, play is frozen and the resume/exit overlay is drawn and polled instead.
        /// </summary>
        private bool InGameMenu = false;
        private Texture2D ButtonA, ButtonB, MenuTexture;

        /// <summary>
        /// Per-world pictures and matching blanked copies; the blank is drawn over the sections of
        /// the picture not yet earned.
        /// </summary>
        public Texture2D[] Pics = new Texture2D[9];
        public Texture2D[] BlackOutPics = new Texture2D[9];

        /// <summary>
        /// Level-complete sequence: LevelCompletedTimer counts 1000 ms down while the next section
        /// fades in, then delaytimer holds before RunLevelComplete runs.
        /// </summary>
        bool LevelCompletedFade = false;
        float LevelCompletedTimer = 1000; // fade time

        /// <summary>
        /// Six 640 by 240 blocks of a 1280 by 720 screen, in the order the world picture is
        /// uncovered.
        /// </summary>
        public Rectangle[] Sections = new Rectangle[6];

        /// <summary>
        /// Bonuses on screen now; dead ones are removed during Update.
        /// </summary>
        private List<BonusClass> CurrentBonuses = new List<BonusClass>();

        /// <summary>
        /// Title menu; its CurrentWorld, Worlds and WorldsCompleted arrays also hold the per-world
        /// progress that play and drawing read.
        /// </summary>
        public MenuClass Menu;


        /// <summary>
        /// One-shot flash drawn at a spot after an optional delay; ResetLevel and the water reset
        /// queue one per enemy.
        /// </summary>
        public class BubbleAnimationClass
        {
            public BelreRo.AnimatedTexture2D Sprite;
            public Vector2 Pos;
            /// <summary>
            /// Milliseconds left before the animation starts; it is counted down inside Draw, so
            /// the wait only advances on frames that are drawn.
            /// </summary>
            public float Delay;
            public BubbleAnimationClass(Texture2D sprite, Vector2 thepos)
            {
                Delay = 0;
                Sprite = new BelreRo.AnimatedTexture2D(sprite, 3, 100.0f);
                Pos = thepos;
            }
            public BubbleAnimationClass(Texture2D sprite, Vector2 thepos, float delay)
            {
                Sprite = new BelreRo.AnimatedTexture2D(sprite, 3, 100.0f);
                Pos = thepos;
                Delay = delay;
            }
            /// <summary>
            /// While Delay is positive nothing is drawn and the sprite is not advanced, so a
            /// staggered flash stays hidden until its turn.
            /// </summary>
            public void Draw(ref GameTime time, ref SpriteBatch sb)
            {
                if (Delay > 0)
                {
                    Delay -= (float)time.ElapsedGameTime.TotalMilliseconds;
                    return;
                }
                Sprite.Draw(time, sb, Pos, Color.White);
            }
        }
        /// <summary>
        /// Active flashes; the game's Draw removes an entry once its sprite reports frame 2.
        /// </summary>
        public List<BubbleAnimationClass> BubbleAnimation = new List<BubbleAnimationClass>();

        /// <summary>
        /// One grid cell. Any type above 0 must be collected to finish a level except type 6, which
        /// never counts and is still drawn after being touched; type 0 is empty in play.
        /// </summary>
        public struct TileStruct
        {
            public byte _Type; // type of block
            /// <summary>
            /// Reset to false by ResetLevel, so a retried level needs every tile again.
            /// </summary>
            public Boolean _Collected; // if the player has touched it before

            public TileStruct(byte thetype, byte theid)
            {
                _Type = thetype;
                _Collected = false;
            }
        }
        /// <summary>
        /// Builds everything that needs no loaded content: the fixed screen sections, the player,
        /// empty enemy slots, both sprite batches, an all-empty tile grid and the helper handlers.
        /// Textures are left to LoadContent.
        /// </summary>
        public GameEngineClass(Game1 theparent)
        {
            // Each section is half the width (640) by a third of the height (240); index 0 is
            // bottom-left at y 480, 2 is top-left at y 0, 4 is middle-left at y 240, and 1, 3 and
            // 5 are the right-hand column.
            Sections[0] = new Rectangle(0, 480, 1280 / 2, 720 / 3);
            Sections[1] = new Rectangle(1280 / 2, 1 * 720 / 3, 1280 / 2, 720 / 3);
            Sections[2] = new Rectangle(0, 0, 1280 / 2, 720 / 3);
            Sections[3] = new Rectangle(1280 / 2, 2 * 720 / 3, 1280 / 2, 720 / 3);
            Sections[4] = new Rectangle(0, 240, 1280 / 2, 720 / 3);
            Sections[5] = new Rectangle(1280 / 2, 0, 1280 / 2, 720 / 3);

            Parent = theparent;

            PlayerOne = new PlayerClass(this);

            // Starts with no spawn point set.
            StartLoc = new Vector2(-1, -1);

            Enemys = new EnemyClass[MaxEnemys];

            Level_Editor_Enemys_StartLoc = new Vector2[MaxEnemys];

            gameBatch = new SpriteBatch(Parent.GraphicsDevice);

            guiBatch = new SpriteBatch(Parent.GraphicsDevice);

            // initilize tilegrid
            _Tiles = new TileStruct[_Max_Tile_Hoz, _Max_Tile_Ver];
            // Every cell starts as type 0 and uncollected.
            for (Int32 x = 0; x < _Max_Tile_Hoz; x++)
            {
                for (Int32 y = 0; y < _Max_Tile_Ver; y++)
                {
                    _Tiles[x, y] = new TileStruct(0, 0);
                }
            }

            Handler_Message = new MessageBoxClass(Parent.Content);

            Handler_Font = new FontClass(Parent.Content);

            Handler_Storage_Device = new GetDeviceClass(Parent.Content, null, this);

            Handler_Level_Saving_And_Loading = new LevelData(this, "");

            Handler_Sound = new SoundSystem(Parent.Content, this);

            Menu = new MenuClass(this);
        }

        /// <summary>
        /// Loads all textures. The tile set is discovered from the tiles folder instead of being
        /// listed, so adding a compiled tile file adds a tile type on the next start.
        /// </summary>
        public void LoadContent(ContentManager Content)
        {


            for (Int32 i = 0; i < 9; i++)
            {
                // Picture n comes from pic(n+1) and its blank copy, e.g. index 0 loads pic1 and
                // pic1blank.
                Pics[i] = Content.Load<Texture2D>("imgs\\unlock\\pic" + (i + 1));
                BlackOutPics[i] = Content.Load<Texture2D>("imgs\\unlock\\pic" + (i + 1) + "blank");
            }
            NotAvalibleInDemo = Content.Load<Texture2D>("imgs\\gui\\notavailableindemo");

            Menu.LoadContent(Content);

            PlayerOne.LoadContent(Content);

            Texture_Ufo = Content.Load<Texture2D>("imgs\\mobs\\ufo");

            // Puts the UFO back off-screen left, moving right at 10 pixels per second.
            Ufo_Pos = new Vector2(-250, 50);
            Ufo_Vel = new Vector2(10, 0);

            // loads the files in the foler and returns the names
            _Max_Tile_Id = Directory.GetFiles(Content.RootDirectory + "/imgs/tiles/", "*.xnb").Length;

            // setsup game 
            _Textures_Tiles = new Texture2D[_Max_Tile_Id];
            // Tiles are loaded in ordinal name order, so a tile's type byte is its position in
            // that order; ordinal sorting puts a name ending in 10 before one ending in 2.
            Int32 i_pointer = 0;
            string fileshort;
            // load exsisting tiles
            foreach (String itemFile in System.Linq.Enumerable.OrderBy(Directory.GetFiles(Content.RootDirectory + "/imgs/tiles/", "*.xnb"), f => f, StringComparer.Ordinal))
            {

                // Strips the content root, its separator and the four-character ".xnb" extension
                // to get the asset name; e.g. root "Content" and file "Content/imgs/tiles/a.xnb"
                // (24 characters) give Substring(8, 12), which is "imgs/tiles/a".
                fileshort = itemFile.Substring(Content.RootDirectory.Length + 1, itemFile.Length - 4 - Content.RootDirectory.Length - 1);

                _Textures_Tiles[i_pointer] = Content.Load<Texture2D>(fileshort);

                i_pointer++;
            }

            // now loading gui stuff
            _Texture_Mouse = Content.Load<Texture2D>(@"imgs\gui\mousecursor");
            _Texture_ToolBar = Content.Load<Texture2D>(@"imgs\gui\toolbar");
            _Texture_Down_Arrow = Content.Load<Texture2D>(@"imgs\gui\downarrow");


            Texture_Bonuses[0] = Content.Load<Texture2D>("imgs\\bonuss\\bonus1");
            Texture_Bonuses[1] = Content.Load<Texture2D>("imgs\\bonuss\\bonus2");
            Texture_Bonuses[2] = Content.Load<Texture2D>("imgs\\bonuss\\bonus3");
            Texture_Bonuses[3] = Content.Load<Texture2D>("imgs\\bonuss\\bonus4");
            Texture_Bonuses[4] = Content.Load<Texture2D>("imgs\\bonuss\\bonus5");
            Texture_Bonuses[5] = Content.Load<Texture2D>("imgs\\bonuss\\bonus6_1");
            Texture_Bonuses[6] = Content.Load<Texture2D>("imgs\\bonuss\\bonus7");
            Texture_Bonuses[7] = Content.Load<Texture2D>("imgs\\bonuss\\bonus8");
            Texture_Bonuses[8] = Content.Load<Texture2D>("imgs\\bonuss\\bonus10");
            Texture_Bonuses[9] = Content.Load<Texture2D>("imgs\\bonuss\\bonus11");
            Texture_Bonuses[10] = Content.Load<Texture2D>("imgs\\bonuss\\One-Up");

            Texture_Life = Content.Load<Texture2D>("imgs\\gui\\live");
            ButtonA = Content.Load<Texture2D>("buttons\\buttona");
            ButtonB = Content.Load<Texture2D>("buttons\\buttonB");


            MenuTexture = Content.Load<Texture2D>("imgs\\gui\\menubackdrop");

            // Loads frames water1 to water26 into indexes 0 to 25.
            for (Int32 i = 1; i < 27; i++)
            {
                WaterTextures[i - 1] = Content.Load<Texture2D>(@"imgs\water\water" + i.ToString());
            }


        }

        /// <summary>
        /// One texture per water frame, indexed by Water_Frame_Dt / 100 in Draw.
        /// </summary>
        Texture2D[] WaterTextures = new Texture2D[26];

        public GameTime GlobalTime;

        public KeyboardState kb, lastkb;
        /// <summary>
        /// Advances one frame. Input is sampled first, then the menu, editor, play or pause logic
        /// runs according to the mode flags, and sound updating and the saving of last-frame input
        /// happen at the end in every case.
        /// </summary>
        public void Update(GameTime time)
        {
            GlobalTime = time;

            kb = Keyboard.GetState();

            Pad1 = GamePad.GetState(CurrentPad);

            // Message boxes update before anything else, and while one is showing the mode logic
            // below is skipped entirely.
            Handler_Message.Update(CurrentPad);

            // so the controller does not search whist messages are displaying

            if (!Handler_Message.Is_Showing_Msg)
            {

                // Storage polling waits until a full second of game time has passed.
                if (time.TotalGameTime.TotalSeconds > 1)
                {
                    Handler_Storage_Device.Update(CurrentPad, ref time);
                    if (LoadPlayerData)
                    {
                        if (Handler_Storage_Device.GotDevice == 2)
                        {
                            try
                            {
                                // Cleared first so that a failing load is not retried every frame;
                                // a failure instead asks the storage handler to pick a device
                                // again.
                                LoadPlayerData = false;
                                Handler_Player_Saving_And_Loading.LoadLevel("gamesave.sav", Handler_Storage_Device.MainDevice);
                            }
                            catch
                            {
                                Handler_Storage_Device.getdevice(ref time, CurrentPad);
                            }
                        }
                    }
                }
                if (GameMode == false & LevelEditorMode == false)
                {
                    Menu.Update((float)time.ElapsedGameTime.TotalMilliseconds);
                }
                if (LevelEditorMode && GameMode == false)
                {
                    UpdateLevelEditor(time);
                }
                else if (InGameMenu == false & GameMode == true)
                {
                    // After a level is cleared play stops updating: the fade timer runs down, then
                    // delaytimer, and only then does RunLevelComplete choose what comes next,
                    // which with OnLevelComplete's values is 1000 ms of fade plus 4000 ms of hold.
                    if (LevelCompletedFade)
                    {
                        if (LevelCompletedTimer <= 0)
                        {
                            if (delaytimer <= 0)
                            {
                                LevelCompletedFade = false;
                                // check for next level
                                RunLevelComplete();
                            }
                            else delaytimer -= (float)time.ElapsedGameTime.TotalMilliseconds;
                        }
                        else LevelCompletedTimer -= (float)time.ElapsedGameTime.TotalMilliseconds;
                    }
                    else
                    {

                        // Play runs normally unless the trial lock is set; once set, play
                        // continues until Notavalibeindemotime reaches 0 and then freezes on the
                        // overlay until A or Enter is pressed.
                        if (IsNotavalibleindemo == false || (IsNotavalibleindemo == true && Notavalibeindemotime > 0)) // all normal
                        {
                            if (IsNotavalibleindemo)
                            {
                                Notavalibeindemotime -= (float)time.ElapsedGameTime.TotalMilliseconds;
                            }
                            // Water starts 30 seconds into the level; from then on Water_Dt drives
                            // its height and Water_Frame_Dt its animation frame, both in
                            // milliseconds.
                            CurrentGameTime += time.ElapsedGameTime;
                            if (CurrentGameTime.TotalSeconds > 30)
                            {
                                Water_Dt += (float)time.ElapsedGameTime.TotalMilliseconds;
                                Water_Frame_Dt += (float)time.ElapsedGameTime.TotalMilliseconds;
                            }
                            // check for controls 

                            if ((kb.IsKeyDown(Keys.Escape) || Pad1.Buttons.Start == ButtonState.Pressed))
                            {
                                // Opens the pause menu; play stops from the next frame because the
                                // play branch requires InGameMenu to be false.
                                InGameMenu = true;
                                lastkb = kb;
                            }

                            PlayerOne.Update(ref time, this);

                            // The level is done once no tile above type 0, other than type 6, is
                            // still uncollected, so a grid with no such tiles completes at once.
                            // The first frame this holds starts the fade, which keeps this branch
                            // from running again.
                            bool Is_Level_Complete_Yet = true;

                            #region Check Timer & level compleate
                            for (Int32 x = 0; x < _Max_Tile_Hoz; x++)
                            {
                                for (Int32 y = 0; y < _Max_Tile_Ver; y++)
                                {
                                    if (_Tiles[x, y]._Type > 0 && _Tiles[x, y]._Type != 6)
                                        if (_Tiles[x, y]._Collected == false) Is_Level_Complete_Yet = false;
                                }
                            }
                            if (Is_Level_Complete_Yet) OnLevelComplete();
                            #endregion

                            #region Update Enimys

                            // While the player's ImmuneTimer is positive the UFO and every enemy
                            // stand still; bonuses below keep updating.
                            if (PlayerOne.ImmuneTimer <= 0)
                            {
                                //update monsters

                                //update ufo
                                if (Ufo_Timer > 10000 && MathHelper.Distance(Ufo_Pos.X, Ufo_Drop_Pos) < 10 && Ufo_Drop_Pos > 0)
                                {
                                    // Marks the drop as used, so at most one bonus falls between
                                    // turns. A drop needs more than 10 s since the last turn and
                                    // the UFO within 10 pixels of Ufo_Drop_Pos; at 10 pixels per
                                    // second it spends about two seconds inside that window.
                                    Ufo_Drop_Pos = -1;
                                    // The bonus appears at the UFO's horizontal centre, 30 pixels
                                    // above the bottom of its sprite, with a random type from 0 to
                                    // 9 because Random.Next excludes its upper bound.
                                    CurrentBonuses.Add(new BonusClass(Ufo_Pos + new Vector2(Texture_Ufo.Width / 2.0f, Texture_Ufo.Height - 30), (byte)(Rd.Next(0, 10)), this));
                                }
                                if (Ufo_Vel.X > 0)
                                {
                                    // Turns around once fully off-screen on either side (past 1300
                                    // or -300), restarting the timer and picking a new drop X from
                                    // 100 to 1179.
                                    if (Ufo_Pos.X > 1300)
                                    {
                                        Ufo_Vel.X = -10;
                                        Ufo_Timer = 0;
                                        Ufo_Drop_Pos = Rd.Next(100, 1180);
                                    }
                                }
                                else
                                {
                                    if (Ufo_Pos.X < -300)
                                    {
                                        Ufo_Vel.X = 10;
                                        Ufo_Timer = 0;
                                        Ufo_Drop_Pos = Rd.Next(100, 1180);
                                    }
                                }
                                // Velocity is per second, so scaling by elapsed seconds keeps the
                                // speed independent of frame rate.
                                Ufo_Pos += Ufo_Vel * (float)time.ElapsedGameTime.TotalSeconds;
                                Ufo_Timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                                // Only slots below EnemyPointer are visited, and null slots left
                                // by the editor are skipped.
                                for (Int32 i = 0; i < EnemyPointer; i++)
                                {
                                    if (Enemys[i] != null)
                                    {
                                        Enemys[i].Update(ref time);
                                    }
                                }
                                if (!PlayerOne.ShrinkEnemys) PlayerOne.HaveShrankEnemys = false;
                            }
                            // update bonuss
                            for (Int32 i = 0; i < CurrentBonuses.Count; i++)
                            {
                                CurrentBonuses[i].Update((float)time.ElapsedGameTime.TotalMilliseconds);
                                if (CurrentBonuses[i].Alive == false)
                                {
                                    // Stepping i back after a removal keeps the bonus that shifted
                                    // into slot i from being skipped.
                                    CurrentBonuses.Remove(CurrentBonuses[i]);
                                    i--;
                                }
                            }
                            #endregion



                        }
                        else
                        {
                            //not avalbiel in demo message

                            //pad1
                            if (Pad1.Buttons.A == ButtonState.Pressed || kb.IsKeyDown(Keys.A) || kb.IsKeyDown(Keys.Enter))
                            {
                                // Drops the trial lock and returns to the title menu.
                                IsNotavalibleindemo = false;
                                GameMode = false;
                            }
                        }
                    }
                }
                else
                {
                    // Reached whenever neither the editor nor active play runs, which covers the
                    // pause menu and also the title-menu state; B leaves play and switches the
                    // sound mode to the menu.
                    if (kb.IsKeyDown(Keys.B) || Pad1.Buttons.B == ButtonState.Pressed)
                    {
                        InGameMenu = false;
                        GameMode = false;
                        Handler_Sound.setmode("menu");
                    }
                    //pad1
                    if ((kb.IsKeyDown(Keys.A) & lastkb.IsKeyUp(Keys.A)) || Pad1.Buttons.A == ButtonState.Pressed)
                    {
                        // A acts only on the frame it goes down: keyboard A must have been up last
                        // frame, and for either input the pad's A must have been released last
                        // frame.
                        if (LastPad1.Buttons.A == ButtonState.Released)
                        {
                            // With no lives left the menu reads Retry, and A resets the player and
                            // the level before the menu closes.
                            if (PlayerOne.Lives <= 0)
                            {
                                PlayerOne.Reset();
                                ResetLevel();
                            }


                            InGameMenu = false;

                        }
                    }

                }
            }

            Handler_Sound.Update();

            // Stored last so that every edge check on the next frame compares against this frame.
            lastkb = kb;
            LastPad1 = Pad1;
        }
        /// <summary>
        /// Hold after the fade in milliseconds; OnLevelComplete sets it to 4000.
        /// </summary>
        float delaytimer = 1000;
        /// <summary>
        /// Milliseconds of play still allowed after the trial lock is armed; RunLevelComplete sets
        /// 4000.
        /// </summary>
        public float Notavalibeindemotime = 0;
        public Texture2D NotAvalibleInDemo;
        /// <summary>
        /// Renders the frame for the mode Update chose. The title menu uses gameBatch alone, the
        /// editor and play both finish with DrawGameGui, and message boxes are drawn last in every
        /// mode so they cover everything else.
        /// </summary>
        public void Draw(ref GameTime time)
        {
            if (GameMode == false & LevelEditorMode == false)
            {
                gameBatch.Begin();
                Menu.Draw((float)time.ElapsedGameTime.TotalMilliseconds, ref gameBatch);
                gameBatch.End();
            }
            else
            {

                if (LevelEditorMode && GameMode == false)
                {
                    // draw level editor stuffs
                    DrawLevelEditor();
                }
                else // is annormal game mode
                {
                    // draw annormal game stuffs
                    gameBatch.Begin();
                    // The world's full picture is drawn first and blank copies cover the sections
                    // not yet earned; with this world's Menu.Worlds value at 3, sections 0 and 1
                    // show the picture and sections 2 to 5 are covered.
                    gameBatch.Draw(Pics[Menu.CurrentWorld], Vector2.Zero, Color.White);
                    if (LevelCompletedFade == false)
                    {
                        for (Int32 i2 = Menu.Worlds[Menu.CurrentWorld] - 1; i2 < 6; i2++)
                        {
                            gameBatch.Draw(BlackOutPics[Menu.CurrentWorld], Sections[i2], Sections[i2], Color.White);
                        }
                    }
                    else
                    {
                        for (Int32 i2 = Menu.Worlds[Menu.CurrentWorld] - 1; i2 < 6; i2++)
                        {
                            if (i2 == Menu.Worlds[Menu.CurrentWorld] - 1)
                            {
                                // During the fade only the section being earned changes: its alpha
                                // is LevelCompletedTimer / 1000 * 255, so 500 ms left gives 127,
                                // and clamping at 0 keeps the byte from going negative.
                                gameBatch.Draw(BlackOutPics[Menu.CurrentWorld], Sections[i2], Sections[i2], new Color((byte)255, (byte)255, (byte)255, (byte)(MathHelper.Max(LevelCompletedTimer, 0) / 1000 * 255)));
                            }
                            else
                            {
                                gameBatch.Draw(BlackOutPics[Menu.CurrentWorld], Sections[i2], Sections[i2], Color.White);
                            }
                        }
                    }

                    // The map, actors and water are hidden for the whole complete sequence,
                    // leaving only the picture reveal.
                    if (LevelCompletedFade == false)
                    {
                        #region map
                        for (Int32 x = 0; x < _Max_Tile_Hoz; x++)
                        {
                            for (Int32 y = 0; y < _Max_Tile_Ver; y++)
                            {
                                // Collected tiles vanish except type 6, which stays drawn; type 0
                                // cells are never drawn in play.
                                if ((_Tiles[x, y]._Type > 0 && _Tiles[x, y]._Collected == false) || _Tiles[x, y]._Type == 6)
                                    gameBatch.Draw(_Textures_Tiles[_Tiles[x, y]._Type], DrawOffset + new Vector2(x * _TileWidth, y * _TileHeight), Color.White);
                            }
                        }

                        foreach (BubbleAnimationClass item in BubbleAnimation)
                        {
                            item.Draw(ref time, ref gameBatch);
                        }

                        // Iterates backwards so that removals do not shift entries not yet
                        // checked.
                        for (int i = BubbleAnimation.Count - 1; i >= 0; i--)
                        {
                            if (BubbleAnimation[i].Sprite.getframe == 2)
                            {
                                BubbleAnimation.Remove(BubbleAnimation[i]);
                            }
                        }

                        #endregion

                        #region Draw Players stuff

                        // drwa player
                        PlayerOne.Draw(ref gameBatch, ref time);
                        //draw enimys
                        for (Int32 i = 0; i < EnemyPointer; i++)
                        {
                            if (Enemys[i] != null)
                            {
                                Enemys[i].Draw(ref gameBatch, time);
                            }
                        }
                        // draw bonuss
                        foreach (BonusClass item in CurrentBonuses)
                        {
                            item.Draw(ref gameBatch);
                        }
                        // draw ufo
                        gameBatch.Draw(Texture_Ufo, Ufo_Pos, Color.White);


                        if (CurrentGameTime.TotalSeconds > 30)
                        {
                            // After 26000 ms of rising (26 s past the 30 s mark) the water reaches
                            // the top: enemies and player return to their spawns, a life is lost,
                            // the UFO restarts slowly and both the water and the level clock
                            // restart. This happens inside Draw, so it only fires on frames that
                            // are drawn.
                            if ((Int32)Water_Dt > 26000)
                            {
                                for (Int32 i = 0; i < EnemyPointer; i++)
                                {
                                    if (Enemys[i] != null)
                                    {
                                        Enemys[i].Reset(ref Level_Editor_Enemys_StartLoc[i]);
                                    }
                                }
                                for (Int32 i = 0; i < EnemyPointer; i++)
                                {
                                    if (Enemys[i] != null)
                                    {
                                        // Each enemy's flash is delayed by 50 ms times its slot
                                        // index, so they appear one after another.
                                        BubbleAnimation.Add(new BubbleAnimationClass(Parent.Content.Load<Texture2D>(@"imgs\gui\flashani"), Level_Editor_Enemys_StartLoc[i] + DrawOffset, 50 * i));
                                    }
                                }
                                // While this stays positive Update also freezes the enemies and
                                // the UFO.
                                PlayerOne.ImmuneTimer = 1000;
                                PlayerOne.Lives--;
                                PlayerOne.Reset(true);
                                PlayerOne.ImmuneTimer = 1000;
                                Ufo_Pos = new Vector2(-300, 50);
                                Ufo_Vel = new Vector2(5, 0);
                                PlayerOne.Reset(true);
                                CurrentGameTime = TimeSpan.Zero;
                                Water_Dt = 0;
                            }
                            else
                            {
                                // One water frame per 100 ms; the counter wraps to 0 after frame
                                // 25, keeping the index inside the 26 loaded textures.
                                if (((Int32)Water_Frame_Dt / 100) > 25)
                                {
                                    Water_Frame_Dt = 0;
                                }

                                // The water's top edge sits at 720 - 720 * Water_Dt / 26000, e.g.
                                // y 360 after 13000 ms.
                                gameBatch.Draw(WaterTextures[(Int32)Water_Frame_Dt / 100], new Vector2(0, 720 - 720 * (Water_Dt / 26000)), Color.White);

                            }
                        }

                        #endregion
                    }

                    gameBatch.End();


                }
                // common to all

                DrawGameGui();
            }

            //draw message boxe localy
            guiBatch.Begin();
            Handler_Message.Draw(ref guiBatch, Handler_Font.DebugFontLarge, Handler_Font.DebugFont);
            guiBatch.End();
        }

        /// <summary>
        /// Draws the overlay: the toolbar in the editor, otherwise life icons, the pause menu and
        /// the trial-lock screen.
        /// </summary>
        private void DrawGameGui()
        {
            if (LevelEditorMode && GameMode == false)
            {
                // draw level editor gui
                DrawLevelEditorGui();
            }
            else
            {
                guiBatch.Begin();

                // show lives
                for (byte i = 0; i < PlayerOne.Lives; i++)
                {
                    // One icon per life, 40 pixels apart, starting at (100, 100).
                    guiBatch.Draw(Texture_Life, new Vector2(100 + (i * 40), 100), Color.White);
                }

                if (InGameMenu)
                {
                    //draw menu
                    guiBatch.Draw(MenuTexture, new Vector2(260, 140), Color.White);

                    if (PlayerOne.Lives > 0)
                    {
                        // Each label is drawn twice, first in blue 2 pixels down and right, which
                        // gives the white text a drop shadow.
                        guiBatch.DrawString(Handler_Font.DebugFontLarge, "Resume", new Vector2(100 * 6 + 2, 100 * 3 + 2), Color.Blue, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
                        guiBatch.DrawString(Handler_Font.DebugFontLarge, "Resume", new Vector2(100 * 6, 100 * 3), Color.White);
                    }
                    else
                    {
                        guiBatch.DrawString(Handler_Font.DebugFontLarge, "Retry", new Vector2(100 * 6 + 2, 100 * 3 + 2), Color.Blue, 0, Vector2.Zero, 1f, SpriteEffects.None, 0);
                        guiBatch.DrawString(Handler_Font.DebugFontLarge, "Retry", new Vector2(100 * 6, 100 * 3), Color.White);
                    }
                    guiBatch.Draw(ButtonA, new Vector2(500, 290), Color.White);
                    guiBatch.DrawString(Handler_Font.DebugFontLarge, "Exit", new Vector2(100 * 6 + 2, 100 * 4 + 2), Color.Blue);
                    guiBatch.DrawString(Handler_Font.DebugFontLarge, "Exit", new Vector2(100 * 6, 100 * 4), Color.White);
                    guiBatch.Draw(ButtonB, new Vector2(500, 390), Color.White);

                }
                // Mirrors the Update condition that freezes play, so the overlay is up while
                // Update is waiting for A or Enter.
                if (IsNotavalibleindemo && Notavalibeindemotime <= 0)
                {
                    guiBatch.Draw(NotAvalibleInDemo, Vector2.Zero, Color.White);
                }
                guiBatch.End();
            }
        }

        /// <summary>
        /// Handles editor input. Key commands act once per press by comparing with lastkb, except
        /// T, which acts on every frame it is held; a held mouse button paints the grid below y 70
        /// or picks a tool in the toolbar above it.
        /// </summary>
        private void UpdateLevelEditor(GameTime time)
        {

            GameMouse = Mouse.GetState();

            // Starts test play of the edited level; LevelEditorMode stays set, so quitting play
            // with B lands back in the editor.
            if (kb.IsKeyDown(Keys.T))
            {
                ResetLevel();
                Ufo_Pos = new Vector2(-300, 50);
                Ufo_Vel = new Vector2(5, 0);
                GameMode = true;
                PlayerOne.Reset();
                for (int i = 0; i < EnemyPointer; i++)
                {
                    if (Enemys[i] != null)
                    {
                        Enemys[i].Reset(ref Level_Editor_Enemys_StartLoc[i]);
                    }
                }
            }

            if (kb.IsKeyDown(Keys.LeftControl) & kb.IsKeyDown(Keys.S) & lastkb.IsKeyUp(Keys.S))
            {
                // File names come from CurrentLevel, e.g. level 3 saves as level3.lvl on the
                // current storage device.
                Handler_Level_Saving_And_Loading.SaveLevel("level" + CurrentLevel.ToString() + ".lvl", Handler_Storage_Device.MainDevice);
            }

            if (kb.IsKeyDown(Keys.LeftControl) & kb.IsKeyDown(Keys.L) & lastkb.IsKeyUp(Keys.L))
            {
                Handler_Level_Saving_And_Loading.LoadLevel("level" + CurrentLevel.ToString() + ".lvl", Handler_Storage_Device.MainDevice);
            }

            // Clears every tile to type 0 and every enemy slot; collected flags and StartLoc are
            // kept.
            if (kb.IsKeyDown(Keys.LeftControl) & kb.IsKeyDown(Keys.N) & lastkb.IsKeyUp(Keys.N))
            {
                // clear all boarders
                for (Int32 x = 0; x < _Max_Tile_Hoz; x++)
                {
                    for (Int32 y = 0; y < _Max_Tile_Ver; y++)
                    {
                        _Tiles[x, y]._Type = 0;

                    }
                }
                for (Int32 i = 0; i < MaxEnemys; i++)
                {
                    Enemys[i] = null;
                    Level_Editor_Enemys_StartLoc[i] = Vector2.Zero;
                }
                EnemyPointer = 0;
            }
            #region Level increment
            // Ctrl+Left stops at level 1, while Ctrl+Right has no upper bound.
            if (kb.IsKeyDown(Keys.LeftControl) & kb.IsKeyDown(Keys.Left) & lastkb.IsKeyUp(Keys.Left) && CurrentLevel > 1)
            {
                CurrentLevel -= 1;
            }

            if (kb.IsKeyDown(Keys.LeftControl) & kb.IsKeyDown(Keys.Right) & lastkb.IsKeyUp(Keys.Right))
            {
                CurrentLevel += 1;
            }
            #endregion

            #region Enimy Leevl editing
            if (kb.IsKeyDown(Keys.Down) && lastkb.IsKeyUp(Keys.Down))
            {
                if (Current_Enemy_Selected < 5)
                    Current_Enemy_Selected++;
            }

            if (kb.IsKeyDown(Keys.Up) && lastkb.IsKeyUp(Keys.Up))
            {
                if (Current_Enemy_Selected > 1)
                    Current_Enemy_Selected--;
            }
            #endregion

            if (GameMouse.LeftButton == ButtonState.Pressed)
            {
                //Map setting to tiles
                // x & y for positioning
                if (GameMouse.Y > 70)
                {
                    for (int x = 0; x < _Max_Tile_Hoz; x++)
                    {
                        for (int y = 0; y < _Max_Tile_Ver; y++)
                        {
                            // The hit area for cell (x, y) is its drawn square moved 32 pixels
                            // left and up; e.g. a mouse at (100, 150) falls in cell x 2 (96 to
                            // 127) and y 2 (132 to 163).
                            if (new Rectangle(x * _TileWidth - 32 + (Int32)DrawOffset.X, y * _TileHeight - 32 + (Int32)DrawOffset.Y, _TileWidth, _TileHeight).Contains(new Point(GameMouse.X, GameMouse.Y)))
                            {
                                // Tool 7 only moves the spawn point and leaves the cell's type as
                                // it was.
                                if (Level_Editor_Current_Type == 7 /*StartLoc*/ )
                                {
                                    StartLoc = new Vector2(x * _TileWidth, y * _TileHeight);
                                }
                                else if (Level_Editor_Current_Type == 8)
                                {
                                    // Enemies are placed once per click rather than on every frame
                                    // the button is held.
                                    if (LastGameMouse.LeftButton == ButtonState.Released)
                                    {
                                        // puts a enimy at the spot
                                        bool searching = false;
                                        // Reuses the first empty slot below EnemyPointer; only
                                        // when none is free does it append, and nothing is placed
                                        // once all MaxEnemys slots are in use.
                                        for (Int32 i = 0; i < EnemyPointer; i++)
                                        {
                                            if (Enemys[i] == null)
                                            {
                                                //place a enimy here
                                                searching = true;
                                                Enemys[i] = new EnemyClass(this, Current_Enemy_Selected, Parent.Content);
                                                Level_Editor_Enemys_StartLoc[i] = new Vector2(x * _TileWidth, y * _TileHeight);
                                                break;
                                            }
                                        }
                                        if (!searching && EnemyPointer < MaxEnemys)
                                        {
                                            Level_Editor_Enemys_StartLoc[EnemyPointer] = new Vector2(x * _TileWidth, y * _TileHeight);
                                            Enemys[EnemyPointer] = new EnemyClass(this, Current_Enemy_Selected, Parent.Content);
                                            EnemyPointer++;
                                        }
                                    }
                                }
                                else
                                {
                                    // Any other tool first removes enemies whose spawn lies in
                                    // this cell, by integer division of the spawn by the tile
                                    // size, leaving the slot null with spawn (-1,-1) for reuse;
                                    // then the tool number becomes the cell's type.
                                    for (Int32 i = 0; i < EnemyPointer; i++)
                                    {
                                        if ((Int32)Level_Editor_Enemys_StartLoc[i].X / _TileWidth == x && (Int32)Level_Editor_Enemys_StartLoc[i].Y / _TileWidth == y)
                                        {
                                            Enemys[i] = null;
                                            Level_Editor_Enemys_StartLoc[i] = new Vector2(-1, -1);
                                        }
                                    }
                                    _Tiles[x, y]._Type = Level_Editor_Current_Type;
                                }
                            }
                        }
                    }
                }

                else
                {
                    // Toolbar buttons are 64 pixels wide on a 65-pixel pitch from x 32; e.g. a
                    // click at x 100 hits button 1 (97 to 160), and a click in a one-pixel gap
                    // selects nothing.
                    for (byte i = 0; i < _Max_Tile_Id; i++)
                    {
                        if (new Rectangle(32 + 65 * i, 0, 64, 64).Contains(new Point(GameMouse.X, GameMouse.Y)))
                        {
                            Level_Editor_Current_Type = i;
                            break;
                        }
                    }
                }
            }
            LastGameMouse = GameMouse;
        }

        /// <summary>
        /// The selected editor tool, which is also the tile type written to painted cells.
        /// </summary>
        byte Level_Editor_Current_Type = 1;
        /// <summary>
        /// Draws every cell, including type 0, each placed enemy as the first frame of its sprite
        /// at its spawn, and the spawn marker using tile texture 7, then the toolbar.
        /// </summary>
        private void DrawLevelEditor()
        {
            #region Map
            gameBatch.Begin();
            for (int x = 0; x < _Max_Tile_Hoz; x++)
            {
                for (int y = 0; y < _Max_Tile_Ver; y++)
                {
                    gameBatch.Draw(_Textures_Tiles[_Tiles[x, y]._Type], DrawOffset + new Vector2(x * _TileWidth, y * _TileHeight), Color.White);
                }
            }
            for (int i = 0; i < EnemyPointer; i++)
            {
                if (Enemys[i] != null)
                {
                    gameBatch.Draw(Enemys[i].Sprite.sprite, Level_Editor_Enemys_StartLoc[i] + DrawOffset, new Rectangle(0, 0, Enemys[i].Sprite.FrameWidth, Enemys[i].Sprite.Height), Color.White);
                }
            }

            if (StartLoc.X >= 0) gameBatch.Draw(_Textures_Tiles[7], StartLoc + DrawOffset, Color.White);

            gameBatch.End();
            #endregion

            DrawLevelEditorGui();

        }

        private void DrawLevelEditorGui()
        {
            guiBatch.Begin();
            #region GUI
            guiBatch.Draw(_Texture_ToolBar, Vector2.Zero, Color.White);

            // draw tools at top
            for (int i = 0; i < _Max_Tile_Id; i++)
            {
                // Icons start at x 64 with the same 65-pixel pitch as the selection arrow below.
                guiBatch.Draw(_Textures_Tiles[i], new Rectangle(64 + 65 * i, 32, 64, 64), Color.White);
            }
            if (Level_Editor_Current_Type == 8)
            {
                // Shown only while the enemy tool, 8, is selected.
                guiBatch.DrawString(Handler_Font.DebugFont, "Enimy type: " + Current_Enemy_Selected.ToString(), new Vector2(100, 600), Color.White);
            }
            guiBatch.Draw(_Texture_Down_Arrow, new Vector2(64 + 65 * Level_Editor_Current_Type, 0), Color.White);

            // draw mouse
            guiBatch.Draw(_Texture_Mouse, new Vector2(GameMouse.X, GameMouse.Y), Color.White);

            guiBatch.DrawString(Handler_Font.DebugFont, "Level " + CurrentLevel.ToString(), new Vector2(1100, 600), Color.White);

            guiBatch.End();
            #endregion
        }


        #region Game Touching
        // called by this class on lvl compleated
        private void RunLevelComplete()
        {
            // Runs once the complete sequence ends. The menu's selected button text picks the
            // world and its counter in Menu.Worlds goes up; below 7 the next level loads and play
            // restarts, while at 7 the world is marked done, its counter goes back to 1 and
            // progress is saved if a device is ready.
            if (Guide.IsTrialMode)
            {
                // In trial mode the lock is armed with 4000 ms of play left before the overlay
                // freezes the game.
                IsNotavalibleindemo = true;
                Notavalibeindemotime = 4000;
            }
            for (int i = 1; i < 10; i++)
            {
                // Only a button reading "World 1" to "World 9" matches. Non-matching values of i
                // clear GameMode, which a match before the loop ends overrides by setting it true
                // and returning; if nothing matches, play ends.
                if (Menu.Buttons.Button_Texts[Menu.Buttons.Current_Option] == "World " + i)
                {
                    Menu.Worlds[i - 1]++;
                    // Level files run six per world, so world i at level n loads level((i-1)*6+n);
                    // e.g. world 2 moving to its third level loads level9.lvl from the levels
                    // folder under the content root.
                    if (Menu.Worlds[i - 1] < 7)
                    {
                        // go to next world
                        Handler_Level_Saving_And_Loading.LoadLevel(Parent.Content.RootDirectory + @"\levels\level" + (((i - 1) * 6) + Menu.Worlds[i - 1]).ToString() + @".lvl", Handler_Storage_Device.MainDevice);
                        Menu.CurrentWorld = (byte)(i - 1);
                        ResetLevel();
                        Ufo_Pos = new Vector2(-300, 50);
                        Ufo_Vel = new Vector2(5, 0);
                        PlayerOne.Reset();
                        for (int i2 = 0; i2 < EnemyPointer; i2++)
                        {
                            if (Enemys[i2] != null)
                            {
                                Enemys[i2].Reset(ref Level_Editor_Enemys_StartLoc[i2]);
                            }
                        }
                        GameMode = true;

                        Handler_Sound.SkipTrack();
                        return;
                    }
                    else
                    {
                        //COMPLEATED
                        Menu.Worlds[i - 1] = 1;
                        Menu.WorldsCompleted[i - 1] = true;
                        GameMode = false;
                        // Progress is saved only when the storage handler reports 2 for GotDevice;
                        // a failed save is ignored and play still returns to the menu.
                        if (Handler_Storage_Device.GotDevice == 2)
                        {
                            //save current progress
                            try
                            {
                                Handler_Player_Saving_And_Loading.SaveLevel("gamesave.sav", Handler_Storage_Device.MainDevice);
                            }
                            catch
                            {
                                // process not available
                            }
                        }
                    }

                }
                else
                {
                    GameMode = false;
                }
            }
        }

        /// <summary>
        /// Ignored unless GameMode is on; sets the 1000 ms fade and 4000 ms hold that Update counts
        /// down before calling RunLevelComplete.
        /// </summary>
        public void OnLevelComplete()
        {
            if (GameMode)
            {
                delaytimer = 4000;
                LevelCompletedFade = true;
                LevelCompletedTimer = 1000;
            }
        }

        /// <summary>
        /// Opens the pause menu; with no lives left it shows Retry, and A then resets the player
        /// and the level.
        /// </summary>
        public void OnGameOver()
        {
            // say you lose a live
            InGameMenu = true;
        }

        #endregion

        private void LoadLevel()
        {

        }

        private void SaveLevel()
        {

        }

        /// <summary>
        /// Restores the level to its unplayed state without reloading it: every tile is
        /// uncollected, staggered flashes are queued at each enemy spawn, the player gets 1000 ms
        /// of immunity and the water and level clock restart. Player and enemy positions are not
        /// touched here.
        /// </summary>
        public void ResetLevel()
        {

            for (byte x = 0; x < _Max_Tile_Hoz; x++)
            {
                for (byte y = 0; y < _Max_Tile_Ver; y++)
                {
                    _Tiles[x, y]._Collected = false;
                }
            }
            for (Int32 i = 0; i < EnemyPointer; i++)
            {
                if (Enemys[i] != null)
                {
                    BubbleAnimation.Add(new BubbleAnimationClass(Parent.Content.Load<Texture2D>(@"imgs\gui\flashani"), Level_Editor_Enemys_StartLoc[i] + DrawOffset, 50 * i));
                }
            }
            PlayerOne.ImmuneTimer = 1000;
            Water_Dt = 0;

            CurrentGameTime = TimeSpan.Zero;

            // Outside trial mode any leftover lock is cleared; in trial mode it is kept.
            if (Guide.IsTrialMode == false)
            {
                IsNotavalibleindemo = false;
            }
        }

        /// <summary>
        /// Milliseconds of rising water and of water animation, both counted only once the level
        /// clock passes 30 seconds.
        /// </summary>
        float Water_Dt = 0;
        float Water_Frame_Dt = 0;

        /// <summary>
        /// Time spent in the current level, advanced only while play runs; it decides when the
        /// water starts.
        /// </summary>
        TimeSpan CurrentGameTime = new TimeSpan();
        /// <summary>
        /// Pad whose state feeds Pad1, message boxes and storage device selection.
        /// </summary>
        public PlayerIndex CurrentPad;
        public bool IsNotavalibleindemo = false;
    }
}
