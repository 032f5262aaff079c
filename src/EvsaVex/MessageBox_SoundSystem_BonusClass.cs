/*
 * Plays background music chosen by a mode, shows a modal message box, and moves falling bonus
 * pickups. SoundSystem loads UI sound effects and three XACT music cues. A caller sets a mode
 * string with setmode and calls Update each frame; on a mode change Update mutes the music
 * category, swaps the current cue for one picked by mode, and restores the volume a few calls
 * later. MessageBoxClass is opened by a NewMsg or NewMsgConfirm call, then polled by Update and
 * drawn by Draw each frame until a press closes it, leaving Confirm or Cancel set. BonusClass
 * falls each Update and hands its bonus to the parent's PlayerOne when they overlap.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace EvsaVex
{
    /// <summary>
    /// Tracks, tracklist and currenttrack share indices 0 to NumberOfTracks-1, and every mode rule
    /// below keeps currenttrack inside that range.
    /// </summary>
    public class SoundSystem
    {
        const int NumberOfTracks = 3;
        public EffectsSystemClass EffectSystem;
        /// <summary>
        /// Loads four UI effects through the content manager at construction, so a missing asset
        /// makes the constructor throw.
        /// </summary>
        public class EffectsSystemClass
        {
            GameEngineClass parent;
            public SoundEffect Ui_Move;
            public SoundEffect Ui_Error;
            public SoundEffect Bubble;
            public SoundEffect MenuForward;
            public SoundEffect EngineStarting;
            public int EffectVolume = 8;
            public Random randomNumber = new Random();
            public EffectsSystemClass(ContentManager Content, GameEngineClass theparent)
            {
                //
                // Stelle die Parents ein
                //

                parent = theparent;

                //
                // Initalisiere die Effecte
                //

                MenuForward = Content.Load<SoundEffect>(@"audio\effects\ui\ScrollE");
                Ui_Move = Content.Load<SoundEffect>(@"Audio\Effects\ui\UI_Misc17");
                Ui_Error = Content.Load<SoundEffect>(@"Audio\Effects\ui\UIerror4");
                Bubble = Content.Load<SoundEffect>(@"Audio\Effects\ui\bubble");
            }
        }

        public AudioEngine engine;
        public SoundBank soundBank;
        public WaveBank waveBank;
        public Cue[] Tracks;
        /// <summary>
        /// Remembers the track last chosen per mode: slot 0 for menu, 1 for game, 2 for game2; slot
        /// 3 is only zeroed.
        /// </summary>
        private byte[] lasttracks;
        private string[] tracklist;
        private AudioCategory MusicLevel;
        /// <summary>
        /// Compared case-sensitively with "menu", "game", "game2", "leveleditor" and "gallery"; the
        /// constructor replaces this initial value with "menu".
        /// </summary>
        private string Mode = "Menu";
        /// <summary>
        /// Starts empty, so the first Update sees a mode change and starts the music.
        /// </summary>
        private string LastMode = "";
        private Random NextTrack = new Random();
        public byte currenttrack = 1;
        public int MusicVolume = 10;
        /// <summary>
        /// Set once in the constructor from MusicVolume, which starts at 10, so it is true there;
        /// while false, setmode ignores calls and Update only stops the current cue.
        /// </summary>
        private bool play = true;
        /// <summary>
        /// Set whenever a cue is started muted; Update counts calls in _Reset_Volume_Counter and
        /// then restores MusicVolume.
        /// </summary>
        private bool _Reset_Volume = false;
        private byte _Reset_Volume_Counter = 0;
        public SoundSystem(ContentManager Content, GameEngineClass theparent)
        {
            EffectSystem = new EffectsSystemClass(Content, theparent);

            if (MusicVolume == 0)
                play = false;
            else
                play = true;

            //
            // Initalize the tracks
            //

            Tracks = new Cue[NumberOfTracks];
            tracklist = new string[NumberOfTracks];
            lasttracks = new byte[4];

            // The XACT engine has to exist before the two banks that are built on it, and the wave
            // bank holds the audio that the sound bank's cues play.
            engine = new AudioEngine(@"Content\Audio\AudioEngin.xgs");
            soundBank = new SoundBank(engine, @"Content\audio\Sound Bank.xsb");
            waveBank = new WaveBank(engine, @"Content\audio\Wave Bank.xwb");

            // This index order decides which song each mode picks below: 0 is the menu track, 1
            // the game track, 2 the gallery track.
            tracklist[1] = "Future Cha Cha";
            tracklist[0] = "Chee Zee Beach";
            tracklist[2] = "Beach Party";

            for (int i = 0; i < NumberOfTracks; i++)
            {
                // Each name has to exist in the sound bank for GetCue to hand back a cue ready to
                // Play.
                Tracks[i] = soundBank.GetCue(tracklist[i]);
            }
            for (int i = 0; i < 4; i++)
            {
                lasttracks[i] = 0;
            }

            
            // The music category is scaled by MusicVolume/10, so 10 gives full volume 1.0 and 8
            // gives 0.8.
            MusicLevel = engine.GetCategory("Music");
            MusicLevel.SetVolume((float)MusicVolume / 10);

            Mode = "menu";

            
        }
        /// <summary>
        /// Stops the current cue at once; the next Update then sees it stopped and starts the next
        /// track for the current mode.
        /// </summary>
        public void SkipTrack()
        {
            Tracks[currenttrack].Stop(AudioStopOptions.Immediate);
           
        }
        /// <summary>
        /// Only records the mode; the track switch happens on the next Update.
        /// </summary>
        public void setmode(string inmode)
        {
            if (play)
                Mode = inmode;
        }
        /// <summary>
        /// Reapplies the stored MusicVolume after a caller changes that field.
        /// </summary>
        public void UpdateVolume()
        {
            MusicLevel.SetVolume((float)MusicVolume / 10);
        }
        /// <summary>
        /// Sets the category level without touching MusicVolume, so UpdateVolume or the volume
        /// reset can bring the stored level back.
        /// </summary>
        public void SetVolume(int volume)
        {
            MusicLevel.SetVolume((float)volume / 10);
        }
        /// <summary>
        /// Meant to be called once per frame; all music switching happens here.
        /// </summary>
        public void Update()
        {
            if (play)
            {
                // A mute made on one call is lifted on the eleventh call after it, when the
                // counter passes 10, and the counter then starts again from 0.
                if (_Reset_Volume)
                {
                    _Reset_Volume_Counter++;
                    if (_Reset_Volume_Counter > 10)
                    {
                        SetVolume(MusicVolume);

                        _Reset_Volume = false;
                        _Reset_Volume_Counter = 0;
                    }
                }
                // Muting here means the new cue starts silent and is heard only once the counter
                // restores the volume.
                if (Mode != LastMode)
                {
                    SetVolume(0);
                    _Reset_Volume = true;
                    Tracks[currenttrack].Stop(AudioStopOptions.AsAuthored);
                    // The stopped cue is replaced with a fresh one from the sound bank so this
                    // track can be played again later.
                    Tracks[currenttrack] = soundBank.GetCue(tracklist[currenttrack]);

                    // Menu selects track 0 on either branch, and game below selects track 1 on
                    // every branch.
                    if (Mode == "menu")
                    {
                        if (lasttracks[0] == 0)
                            currenttrack = 0;
                        else
                            currenttrack = 0;

                        lasttracks[0] = currenttrack;

                    }
                    if (Mode == "game")
                    {
                        if (lasttracks[1] == 1)
                            currenttrack = 1;
                        else if (lasttracks[1] == 1)
                            currenttrack = 1;
                        else
                            currenttrack = 1;

                        lasttracks[1] = currenttrack;
                    }
                    // game2 picks track 2 if its last pick was track 1, otherwise track 1, so
                    // starting from the zeroed slot it plays track 1 first.
                    if (Mode == "game2")
                    {
                        if (lasttracks[2] == 1)
                            currenttrack = 2;
                        else
                            currenttrack = 1;

                        lasttracks[2] = currenttrack;
                    }
                    // Advances one track per mode change and wraps after the last, e.g. 2 becomes
                    // 0.
                    if (Mode == "leveleditor")
                    {

                        currenttrack++;
                        if (currenttrack >= NumberOfTracks)
                            currenttrack = 0;
                    }

                    // Gallery always selects track 2 on a mode change.
                    if (Mode == "gallery")
                    {
                        currenttrack = 2;
                        if (currenttrack > 2)
                            currenttrack = 2;
                    }

                    Tracks[currenttrack].Play();
                }
                else
                {

                    // When the current cue has finished or SkipTrack stopped it, a fresh cue
                    // replaces it and the next track is picked by mode; leveleditor has no case
                    // here, so it replays the same track.
                    if (Tracks[currenttrack].IsStopped)
                    {
                        // We are stoping the current player ansd so we have to play a new song
                        Tracks[currenttrack] = soundBank.GetCue(tracklist[currenttrack]);

                        if (Mode == "menu")
                        {
                            if (currenttrack == 0)
                                currenttrack = 0;
                            else
                                currenttrack = 0;

                            lasttracks[0] = currenttrack;

                        }
                        if (Mode == "game")
                        {
                            if (lasttracks[1] == 1)
                                currenttrack = 1;
                            else if (lasttracks[1] == 1)
                                currenttrack = 1;
                            else
                                currenttrack = 1;

                            lasttracks[1] = currenttrack;
                        }
                        // Alternates between tracks 1 and 2 on each finish, e.g. 1 then 2 then 1.
                        if (Mode == "game2")
                        {
                            if (currenttrack == 1)
                                currenttrack = 2;
                            else
                                currenttrack = 1;

                            lasttracks[2] = currenttrack;
                        }

                        // Steps up by one but is capped at 2.
                        if (Mode == "gallery")
                        {
                            currenttrack++;
                            if (currenttrack > 2)
                                currenttrack = 2;
                        }

                        // Each new song also starts muted and returns to MusicVolume through the
                        // counter.
                        SetVolume(0);
                        _Reset_Volume = true;
                        Tracks[currenttrack].Play();
                    }
                }

                // Recorded only while play is true, so a mode change is acted on only when music
                // is on.
                LastMode = Mode;
            }
            else
            {
                // With music off the current cue is stopped but not replaced.
                if (Tracks[currenttrack].IsPlaying)
                    Tracks[currenttrack].Stop(AudioStopOptions.AsAuthored);
            }
        }
    }

    /// <summary>
    /// Holds one box at a time: each NewMsg or NewMsgConfirm overwrites the text and clears Confirm
    /// and Cancel.
    /// </summary>
    public class MessageBoxClass
    {
        public bool Is_Showing_Msg;
        /// <summary>
        /// Fixed 480 by 320 area at (400, 200) that either background texture is drawn into.
        /// </summary>
        private Rectangle Location;
        private Texture2D Icon;
        public Texture2D ConfirmIcon;
        public Texture2D ContinueIcon;

        private KeyboardState kb;
        private KeyboardState lastkb;
        private GamePadState pad;
        private GamePadState lastpad;
        public string Title;
        string Description;
        string Description1;
        string Description2;

        bool ConfirmBox;
        bool firstupdate;

        /// <summary>
        /// Set by Update when a confirm box is answered; they stay set after the box closes until
        /// the next NewMsg call, since Update skips a hidden box.
        /// </summary>
        public bool Confirm;
        public bool Cancel;

        /// <summary>
        /// Recomputed on each Update: true only when Enter and pad A were both up on the previous
        /// call, so a key already held down cannot answer the box.
        /// </summary>
        bool ReadyForInput;

        /// <summary>
        /// Keeps a continue box showing after Enter or A is pressed, until both are released.
        /// </summary>
        bool Waiting_to_close_box;
        public MessageBoxClass(ContentManager Content)
        {
            Location = new Rectangle(400, 200, 480, 320);
            Icon = Content.Load<Texture2D>(@"imgs\gui\continuebox");
            ConfirmIcon = Content.Load<Texture2D>(@"imgs\gui\ConfirmBox");
            ContinueIcon = Content.Load<Texture2D>(@"imgs\gui\ContinueBox");
            ConfirmBox = false;
            firstupdate = true;
            Cancel = false;
            Confirm = false;

        }
        /// <summary>
        /// Draw skips null description lines, so these overloads differ only in how many of the
        /// three lines appear.
        /// </summary>
        public void NewMsg(string title, string description)
        {
            Title = title;
            Description = description;
            Description1 = null;
            Description2 = null;
            Is_Showing_Msg = true;
            ConfirmBox = false;
            firstupdate = true;

            Cancel = false;
            Confirm = false;
        }

        public void NewMsg(string title, string description, string description1)
        {
            Title = title;
            Description = description;
            Description1 = description1;
            Description2 = null;
            Is_Showing_Msg = true;
            ConfirmBox = false;
            firstupdate = true;

            Cancel = false;
            Confirm = false;
        }

        public void NewMsg(string title, string description, string description1, string description2)
        {
            Title = title;
            Description = description;
            Description1 = description1;
            Description2 = description2;
            Is_Showing_Msg = true;
            ConfirmBox = false;
            firstupdate = true;

            Cancel = false;
            Confirm = false;
        }

        /// <summary>
        /// Same as NewMsg, but the box takes Enter or A to confirm and B to cancel.
        /// </summary>
        public void NewMsgConfirm(string title, string description)
        {
            Title = title;
            Description = description;
            Description1 = null;
            Description2 = null;
            Is_Showing_Msg = true;
            ConfirmBox = true;
            firstupdate = true;

            Cancel = false;
            Confirm = false;
        }

        public void NewMsgConfirm(string title, string description, string description1)
        {
            Title = title;
            Description = description;
            Description1 = description1;
            Description2 = null;
            Is_Showing_Msg = true;
            ConfirmBox = true;
            firstupdate = true;

            Cancel = false;
            Confirm = false;
        }

        public void NewMsgConfirm(string title, string description, string description1, string description2)
        {
            Cancel = false;
            Confirm = false;
            Title = title;
            Description = description;
            Description1 = description1;
            Description2 = description2;
            Is_Showing_Msg = true;
            ConfirmBox = true;
            firstupdate = true;
        }


        public void Update(PlayerIndex Controller)
        {
            if (Is_Showing_Msg)
            {
                ReadyForInput = false;
                Confirm = false;
                Cancel = false;
                kb = Keyboard.GetState();
                pad = GamePad.GetState(Controller);
                // The first Update after a new message only records key states, so input from
                // before the box opened is never compared against it.
                if (!firstupdate)
                {
                    if (Waiting_to_close_box)
                    {
                        if (kb.IsKeyUp(Keys.Enter) && pad.Buttons.A == ButtonState.Released)
                        {
                            Waiting_to_close_box = false;
                            Is_Showing_Msg = false;
                        }
                    }
                    else
                    {
                        if (lastkb.IsKeyUp(Keys.Enter) && lastpad.Buttons.A == ButtonState.Released)
                        {
                            ReadyForInput = true;
                        }

                        if (ReadyForInput)
                        {
                            if (ConfirmBox)
                            {
                                // Presses count only on the change from up to down; both the
                                // confirm and cancel checks run, so pressing both on one call sets
                                // both flags.
                                if (((kb.IsKeyDown(Keys.Enter) && lastkb.IsKeyUp(Keys.Enter)) || (pad.Buttons.A == ButtonState.Pressed && lastpad.Buttons.A == ButtonState.Released)))
                                {
                                    Confirm = true;
                                    Is_Showing_Msg = false;
                                    ReadyForInput = false;
                                }

                                if (((kb.IsKeyDown(Keys.B) && lastkb.IsKeyUp(Keys.B)) || (pad.Buttons.B == ButtonState.Pressed && lastpad.Buttons.B == ButtonState.Released)))
                                {
                                    Cancel = true;
                                    Is_Showing_Msg = false;
                                }
                            }
                            else
                            {
                                // A continue box is not closed here; the Waiting_to_close_box
                                // branch above closes it once the press is let go.
                                if (((kb.IsKeyDown(Keys.Enter) && lastkb.IsKeyUp(Keys.Enter)) || (pad.Buttons.A == ButtonState.Pressed && lastpad.Buttons.A == ButtonState.Released)))
                                {
                                    ReadyForInput = false;
                                    Waiting_to_close_box = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    firstupdate = false;
                }

                // Saved only while the box shows, which is why firstupdate is needed to discard
                // states left from before it opened.
                lastkb = kb;
                lastpad = pad;
            }
        }

        /// <summary>
        /// Draws at fixed screen positions: the title at (440, 220) with font, then up to three
        /// lines with font2 at y 300, 340 and 380, 40 apart.
        /// </summary>
        public void Draw(ref SpriteBatch sb, SpriteFont font, SpriteFont font2)
        {
            if (Is_Showing_Msg)
            {
                if (ConfirmBox)
                    sb.Draw(ConfirmIcon, Location, Color.White);
                else
                    sb.Draw(ContinueIcon, Location, Color.White);

                sb.DrawString(font, Title, new Vector2(440, 220), Color.White);


                if (Description != null)
                    sb.DrawString(font2, Description, new Vector2(440, 300), Color.White);
                if (Description1 != null)
                    sb.DrawString(font2, Description1, new Vector2(440, 340), Color.White);
                if (Description2 != null)
                    sb.DrawString(font2, Description2, new Vector2(440, 380), Color.White);
            }
        }
    }

    /// <summary>
    /// Id indexes both Parent.Texture_Bonuses and the bonus given to PlayerOne.
    /// </summary>
    public class BonusClass
    {
        public bool Alive = true;
        private Vector2 Pos;
        private byte Id;
        private GameEngineClass Parent;
        public BonusClass(Vector2 thepos, byte theid, GameEngineClass TheParent)
        {
            Pos = thepos;
            Id = theid;
            Parent = TheParent;
        }

        public void Update(float dt)
        {
            // Falls 2 units per 16.6 of dt, so dt 16.6 moves it 2 and dt 33.2 moves it 4.
            Pos += new Vector2(0, 2) * dt / 16.6f;

            // The bonus rectangle takes its texture size and is tested against a fixed 50 by 90
            // box placed at PlayerOne._Pos plus Parent.DrawOffset.
            if (new Rectangle((int)Pos.X, (int)Pos.Y, Parent.Texture_Bonuses[Id].Width, Parent.Texture_Bonuses[Id].Height).Intersects(new Rectangle((int)(Parent.PlayerOne._Pos.X + Parent.DrawOffset.X), (int)(Parent.PlayerOne._Pos.Y + Parent.DrawOffset.Y), 50, 90)))
            {
                // Grants bonus Id with 10*1000 = 10000 as the second argument, and clears Alive.
                Parent.PlayerOne.SetBonus(Id, 10*1000);
                Alive = false;
            }
        }
        public void Draw(ref SpriteBatch sb)
        {
            // Drawn at Pos with no offset, the same position as the bonus rectangle tested in
            // Update.
            sb.Draw(Parent.Texture_Bonuses[Id], Pos, Color.White);
        }
    }
}
