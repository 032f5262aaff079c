/*
 * Two input helpers for the game. ProfileHandlerClass tracks whether a profile is signed in on its
 * Controller, opening the sign-in guide when none is and raising SignedIn and SignedOut on
 * changes. It also drives the pad's two vibration motors with per-motor timers that CheckRumble
 * counts down each frame. MenuHandlerClass keeps button labels, each drawn as a TextAnimation in
 * its own AnimationEngine, highlights the selected one with red colour and scale modifiers, and
 * reports Enter or A through OnButtonPressed; Clear_Buttons delays a rebuild, queuing labels added
 * meanwhile and firing ClearedMenu once they replace the menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using BelreRo.Modifyers;
namespace EvsaVex {
    public class ProfileHandlerClass {
        public delegate void SignIn();
        public delegate void SignOut();
        /// <summary>
        /// Every requested amount is scaled by RumbleLevel / 10, so 10 passes amounts through
        /// unchanged and 5 halves them.
        /// </summary>
        public float RumbleLevel = 10;

        public bool HaveController;
        public PlayerIndex Controller;
        bool SignInRequest = false;

        public SignOut SignedOut;
        public SignIn SignedIn;

        Game1 parent;
        bool havesignedin = false;

        float Rumble_Large_Amount = 0;
        float Rumble_Small_Amount = 0;

        /// <summary>
        /// While a flag is false, Set*Rumble requests for that motor are ignored; CheckRumble sets
        /// it back to true once the motor's time has run out or the pad is disconnected.
        /// </summary>
        bool Rumble_Large_Overridable = false;
        bool Rumble_Small_Overridable = false;

        /// <summary>
        /// Remaining vibration time in milliseconds, since CheckRumble subtracts
        /// ElapsedGameTime.TotalMilliseconds from it.
        /// </summary>
        public float Rumble_Large_Time = 0;
        public float Rumble_Small_Time = 0;

        /// <summary>
        /// Set after Update opens the sign-in guide, so the next frame without a profile clears it
        /// instead of opening the guide again.
        /// </summary>
        bool TrySignedIn = false;
        public ProfileHandlerClass(Game1 theparent) {
            parent = theparent;
        }

        /// <summary>
        /// Applies only when the large motor is unlocked, and leaves it unlocked afterwards.
        /// Example: with RumbleLevel 5, SetLRumble(0.8f, 500) sets the large motor to 0.4 for 500
        /// ms. Both current amounts are sent so the small motor keeps its level.
        /// </summary>
        public void SetLRumble(float amount, float time) {

            //set Rumble
            if (Rumble_Large_Overridable) {
                Rumble_Large_Amount = amount * (RumbleLevel / 10f);
                Rumble_Large_Time = time;
                GamePad.SetVibration(Controller, Rumble_Large_Amount, Rumble_Small_Amount);
            }
            Rumble_Large_Overridable = true;
        }
        /// <summary>
        /// Like the two-argument form, but the lock flag becomes Overridable; false makes later
        /// calls for this motor be ignored until CheckRumble sees its time expire. The flag is
        /// assigned even when this request itself was ignored.
        /// </summary>
        public void SetLRumble(float amount, float time, bool Overridable) {

            //set Rumble
            if (Rumble_Large_Overridable) {
                Rumble_Large_Amount = amount * (RumbleLevel / 10f);
                Rumble_Large_Time = time;
                GamePad.SetVibration(Controller, Rumble_Large_Amount, Rumble_Small_Amount);
            }
            Rumble_Large_Overridable = Overridable;
        }
        /// <summary>
        /// Small-motor counterpart of SetLRumble; applies only while the small motor is unlocked
        /// and leaves it unlocked.
        /// </summary>
        public void SetSRumble(float amount, float time) {
            //set Rumble
            if (Rumble_Small_Overridable) {
                Rumble_Small_Amount = amount * (RumbleLevel / 10f);
                Rumble_Small_Time = time;
                GamePad.SetVibration(Controller, Rumble_Large_Amount, Rumble_Small_Amount);
            }
            Rumble_Small_Overridable = true;
        }
        /// <summary>
        /// Small-motor counterpart of the three-argument SetLRumble, with the same lock handling.
        /// </summary>
        public void SetSRumble(float amount, float time, bool Overridable) {
            //set Rumble
            if (Rumble_Small_Overridable) {
                Rumble_Small_Amount = amount * (RumbleLevel / 10f);
                Rumble_Small_Time = time;
                GamePad.SetVibration(Controller, Rumble_Large_Amount, Rumble_Small_Amount);
            }
            Rumble_Small_Overridable = Overridable;
        }
        public bool IsSignedIn {
            get {
                // Count is checked first; then the profile at the Controller index must exist and
                // have a gamertag.
                if (Gamer.SignedInGamers.Count > 0) {
                    if (Gamer.SignedInGamers[Controller] != null && Gamer.SignedInGamers[Controller].Gamertag != null) {

                        return true;

                    }
                    else {

                        return false;

                    }

                }
                else {

                    return false;

                }
            }
        }
        /// <summary>
        /// Only sets a flag; Update acts on it.
        /// </summary>
        public void SignPlayerIn() {
            SignInRequest = true;
        }
        public void Update(ref GameTime time) {
            if (time.TotalGameTime.TotalMilliseconds > 1000) {
                //vibrating and updating
                CheckRumble(ref time);
                //wait longer than 1 second to avoid conflicts
                {
                    //when the guide is not visible that is if it is the game not the Xbox "THE BLADE"
                    if (!Guide.IsVisible) {
                        // With no profile a request is raised each frame, but the checks below can
                        // cancel it: a sign-out is reported instead of prompting, and a frame
                        // right after a prompt skips prompting once.
                        if (!IsSignedIn) {
                            SignInRequest = true;
                            if (havesignedin) {
                                SignedOut();
                                SignInRequest = false;
                                havesignedin = false;
                                TrySignedIn = false;
                            }
                            if (TrySignedIn) {
                                TrySignedIn = false;
                                SignInRequest = false;
                                TrySignedIn = false;
                            }
                            if (SignInRequest) {
                                // One sign-in pane, not limited to online profiles; TrySignedIn
                                // records that the guide was opened.
                                Guide.ShowSignIn(1, false);
                                SignInRequest = false;
                                TrySignedIn = true;
                            }
                        }
                        // SignInRequest can still be true here only if it was set before this
                        // frame, since every path above clears it; so with the guide hidden, an
                        // already signed-in profile is reported only after such a request.
                        // SignedIn and SignedOut are called without a null check, so both must be
                        // assigned before Update can reach them.
                        if (!havesignedin && SignInRequest && IsSignedIn) {
                            havesignedin = true;
                            SignedIn();
                            SignInRequest = false;
                            TrySignedIn = false;
                            return;
                        }
                    }
                    else {
                        // While the guide is open, sign-in changes made in it are reported
                        // directly, without needing a pending request.
                        if (!IsSignedIn && havesignedin) {
                            SignedOut();
                            SignInRequest = false;
                            havesignedin = false;
                            TrySignedIn = false;
                        }
                        if (!havesignedin && IsSignedIn) {
                            havesignedin = true;
                            SignedIn();
                            SignInRequest = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Called from Update every frame once past the first second. A disconnected pad zeroes
        /// both motors' amounts and times and unlocks them, and the countdown below still runs.
        /// </summary>
        public void CheckRumble(ref GameTime time) {//Check Rumble
            if (!GamePad.GetState(Controller).IsConnected) {
                Rumble_Large_Time = 0;
                Rumble_Large_Amount = 0;
                Rumble_Small_Amount = 0;
                Rumble_Small_Time = 0;
                Rumble_Large_Overridable = true;
                Rumble_Small_Overridable = true;
            }
            Rumble_Small_Time -= (float)time.ElapsedGameTime.TotalMilliseconds;
            Rumble_Large_Time -= (float)time.ElapsedGameTime.TotalMilliseconds;
            // Times start at 0, so they go negative on the first frame and stay so until a Set
            // call; each expired motor is zeroed, re-sent and unlocked every frame. Example:
            // SetSRumble(1, 200) at 16 ms per frame expires after about 13 frames.
            if (Rumble_Large_Time < 0) {
                Rumble_Large_Amount = 0;
                GamePad.SetVibration(Controller, Rumble_Large_Amount, Rumble_Small_Amount);
                //Reset Rumble
                Rumble_Large_Overridable = true;
            }
            if (Rumble_Small_Time < 0) {
                Rumble_Small_Amount = 0;
                GamePad.SetVibration(Controller, Rumble_Large_Amount, Rumble_Small_Amount);
                //Reset Rumble
                Rumble_Small_Overridable = true;
            }
        }
    }

    public class MenuHandlerClass {
        public delegate void ButtonPressed(String buttonname);
        public delegate void MenuCleared();
        public ButtonPressed OnButtonPressed;

        public int Width;

        public BelreRo.AnimationEngine AniEngine = new BelreRo.AnimationEngine();
        /// <summary>
        /// Indexes both Button_Texts and TextAni, which are filled in step; Number_Of_Options
        /// counts only items actually built, not queued ones.
        /// </summary>
        public int Current_Option = 0;
        int Number_Of_Options = 0;
        int NumberOfOptionsToDraw = 5;
        public System.Collections.Generic.List<String> Button_Texts = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.List<BelreRo.TextAnimation> TextAni = new System.Collections.Generic.List<BelreRo.TextAnimation>();
        Texture2D ButtonTexture;
        GameEngineClass Parent;
        public Vector2 DrawPos;
        int ButtonSpacing;
        Vector2 _Default_Draw_Pos;
        Color drawcol;

        /// <summary>
        /// -10000 means no rebuild is pending; any other value is the remaining delay before Update
        /// rebuilds the menu from the queues.
        /// </summary>
        float DelayTimer = -10000;
        public MenuCleared ClearedMenu;
        /// <summary>
        /// Names and positions queued while a delay runs; positions exist only for items added
        /// through the positioned overload.
        /// </summary>
        System.Collections.Generic.Queue<string> Add_Menu_Queue = new System.Collections.Generic.Queue<string>();
        System.Collections.Generic.Queue<Vector2> Add_Menu_Queue_Vector = new System.Collections.Generic.Queue<Vector2>();
        public MenuHandlerClass(GameEngineClass theparent, Vector2 drawpos) {
            Parent = theparent;
            DrawPos = drawpos;
            _Default_Draw_Pos = drawpos;
        }
        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content) {
            ButtonTexture = Content.Load<Texture2D>("imgs\\gui\\buttonup");
            // Width and ButtonSpacing come from the button texture, so LoadContent must run before
            // they are read; the item layout below uses a fixed 50-pixel step instead.
            ButtonSpacing = ButtonTexture.Height + 10;
            Width = ButtonTexture.Width;
        }
        /// <summary>
        /// Resets the menu at once and returns DelayTimer to -10000, but leaves the queues
        /// untouched.
        /// </summary>
        public void Clear() {
            this.Number_Of_Options = 0;
            this.Current_Option = 0;
            this.DelayTimer = -10000;
            this.Button_Texts.Clear();
            AniEngine.ClearAllAni();
            AniEngine.ClearAllMods();
            this.TextAni.Clear();
        }
        /// <summary>
        /// Starts the delay and empties the queues, so only items added after this call appear when
        /// Update rebuilds the menu.
        /// </summary>
        public void Clear_Buttons(float Delay) {
            DelayTimer = Delay;
            Add_Menu_Queue.Clear();
            Add_Menu_Queue_Vector.Clear();
        }
        public void Add_Menu_Item(String button_name) {
            if (DelayTimer <= 0) {
                Button_Texts.Add(button_name);
                // Centres the label on x = 640 and stacks items 50 pixels apart below DrawPos.Y;
                // the third item with a 100-pixel label starts at x 590, y DrawPos.Y + 100.
                TextAni.Add(new BelreRo.TextAnimation(Parent.Handler_Font.DebugFontLarge, button_name, new Vector2(640 - Parent.Handler_Font.DebugFontLarge.MeasureString(button_name).X / 2, DrawPos.Y + (Number_Of_Options * 50))));
                AniEngine.Add(TextAni[Number_Of_Options]);
                // The first item starts highlighted to match Current_Option being 0.
                if (this.Number_Of_Options == 0) {
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[0], Color.Red, 0, 1000, BelreRo.ModifyerEffects.Reverse));
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[0], 0.7f, 0, 1000, BelreRo.ModifyerEffects.Reverse));

                }
                Number_Of_Options++;
            }
            else {
                // During a delay the name is only queued; Update builds it once the delay ends.
                Add_Menu_Queue.Enqueue(button_name);
            }
        }
        /// <summary>
        /// Same as the other overload but centred on pos.X at height pos.Y; when delayed, the
        /// position is queued alongside the name.
        /// </summary>
        public void Add_Menu_Item(String button_name, Vector2 pos) {
            if (DelayTimer <= 0) {
                Button_Texts.Add(button_name);
                TextAni.Add(new BelreRo.TextAnimation(Parent.Handler_Font.DebugFontLarge, button_name, new Vector2(pos.X - Parent.Handler_Font.DebugFontLarge.MeasureString(button_name).X / 2, pos.Y)));
                AniEngine.Add(TextAni[Number_Of_Options]);
                if (this.Number_Of_Options == 0) {
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[0], Color.Red, 0, 1000, BelreRo.ModifyerEffects.Reverse));
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[0], 0.7f, 0, 1000, BelreRo.ModifyerEffects.Reverse));

                }
                Number_Of_Options++;
            }
            else {
                Add_Menu_Queue.Enqueue(button_name);
                Add_Menu_Queue_Vector.Enqueue(pos);
            }
        }
        /// <summary>
        /// Opt must be a valid index into TextAni, as no bounds check is made. The old item's
        /// modifiers are removed first, then it animates back to white and scale 1 over 1000 while
        /// the new item gets the red, 0.7-scale highlight.
        /// </summary>
        public void SetCurrentOptionSelected(int Opt) {
            AniEngine.RemoveMods(TextAni[Current_Option]);
            AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.White, 0, 1000, BelreRo.ModifyerEffects.None));
            AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 1, 0, 1000, BelreRo.ModifyerEffects.None));
            this.Current_Option = Opt;
            AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.Red, 0, 1000, BelreRo.ModifyerEffects.Reverse));
            AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 0.7f, 0, 1000, BelreRo.ModifyerEffects.Reverse));
        }
        void MoveUp() {

            // At the first item nothing moves and the error sound plays.
            if (Current_Option > 0) {
                AniEngine.RemoveMods(TextAni[Current_Option]);
                AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.White, 0, 1000, BelreRo.ModifyerEffects.None));
                AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 1, 0, 1000, BelreRo.ModifyerEffects.None));
                Parent.Handler_Sound.EffectSystem.Ui_Move.Play();
                Current_Option--;
                AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.Red, 0, 1000, BelreRo.ModifyerEffects.Reverse));
                AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 0.7f, 0, 1000, BelreRo.ModifyerEffects.Reverse));

            }
            else {
                Parent.Handler_Sound.EffectSystem.Ui_Error.Play();
            }
        }
        void MoveDown() {

            // Stops at the last built item; queued items do not count.
            if (Current_Option < Number_Of_Options - 1) {
                AniEngine.RemoveMods(TextAni[Current_Option]);
                AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.White, 0, 1000, BelreRo.ModifyerEffects.None));
                AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 1, 0, 1000, BelreRo.ModifyerEffects.None));
                Parent.Handler_Sound.EffectSystem.Ui_Move.Play();
                Current_Option++;
                AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.Red, 0, 1000, BelreRo.ModifyerEffects.Reverse));
                AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 0.7f, 0, 1000, BelreRo.ModifyerEffects.Reverse));
            }
            else {
                Parent.Handler_Sound.EffectSystem.Ui_Error.Play();
            }
        }
        void MoveRight() {
            // Only a menu of exactly nine buttons moves sideways, three indices at a time: 4 goes
            // to 7, and indices 6 to 8 stay put. Any other count does nothing and plays no sound.
            if (Button_Texts.Count == 9) {
                if (Current_Option < 6) {
                    AniEngine.RemoveMods(TextAni[Current_Option]);
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.White, 0, 1000, BelreRo.ModifyerEffects.None));
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 1, 0, 1000, BelreRo.ModifyerEffects.None));
                    Parent.Handler_Sound.EffectSystem.Ui_Move.Play();
                    Current_Option += 3;
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.Red, 0, 1000, BelreRo.ModifyerEffects.Reverse));
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 0.7f, 0, 1000, BelreRo.ModifyerEffects.Reverse));
                }
            }
        }
        void MoveLeft() {
            if (Button_Texts.Count == 9) {
                // Steps back three indices, e.g. 7 to 4; indices 0 to 2 stay put.
                if (Current_Option > 2) {
                    AniEngine.RemoveMods(TextAni[Current_Option]);
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.White, 0, 1000, BelreRo.ModifyerEffects.None));
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 1, 0, 1000, BelreRo.ModifyerEffects.None));
                    Parent.Handler_Sound.EffectSystem.Ui_Move.Play();
                    Current_Option -= 3;
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[Current_Option], Color.Red, 0, 1000, BelreRo.ModifyerEffects.Reverse));
                    AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[Current_Option], 0.7f, 0, 1000, BelreRo.ModifyerEffects.Reverse));
                }
            }
        }
        public void Update(KeyboardState kb, KeyboardState lastkb, float dt) {

            // Each trigger is an edge, pressed now and released in the previous state, so holding
            // a key moves once; & binds tighter than ||, so each pair is tested together. With
            // more than five options, Up and Down step by three through MoveLeft and MoveRight.
            if (kb.IsKeyDown(Keys.Up) & lastkb.IsKeyUp(Keys.Up) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickUp) & Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickUp) || Parent.Pad1.DPad.Up == ButtonState.Pressed & Parent.LastPad1.DPad.Up == ButtonState.Released) {
                if (Number_Of_Options > 5) {
                    MoveLeft();
                }
                else {
                    MoveUp();
                }
            }
            if (kb.IsKeyDown(Keys.Down) & lastkb.IsKeyUp(Keys.Down) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickDown) & Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickDown) || Parent.Pad1.DPad.Down == ButtonState.Pressed & Parent.LastPad1.DPad.Down == ButtonState.Released) {
                if (Number_Of_Options > 5) {
                    MoveRight();
                }
                else {
                    MoveDown();
                }
            }
            // Right and Left always step by one item, whatever the option count.
            if (kb.IsKeyDown(Keys.Right) & lastkb.IsKeyUp(Keys.Right) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickRight) & Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickRight) || Parent.Pad1.DPad.Right == ButtonState.Pressed & Parent.LastPad1.DPad.Right == ButtonState.Released) {
                MoveDown();
            }

            if (kb.IsKeyDown(Keys.Left) & lastkb.IsKeyUp(Keys.Left) || Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickLeft) & Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickLeft) || Parent.Pad1.DPad.Left == ButtonState.Pressed & Parent.LastPad1.DPad.Left == ButtonState.Released) {
                MoveUp();
            }
            if (kb.IsKeyDown(Keys.Enter) & lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed & Parent.LastPad1.Buttons.A == ButtonState.Released) {
                if (Button_Texts.Count > 0) {
                    // Labels are passed in lower case, so the handler receives "play" for "Play".
                    OnButtonPressed(Button_Texts[Current_Option].ToLower());
                }

            }
            // The check runs before the decrement below, so the rebuild happens on the Update
            // after the one that brings the timer to zero or below. Example: Clear_Buttons(100)
            // with dt 16 reaches -12 on the seventh call and rebuilds on the eighth.
            if (DelayTimer<=0&&DelayTimer!=-10000) {
                Clear();
                DelayTimer = -10000;
                
                while (Add_Menu_Queue.Count > 0) {
                    String button_name = Add_Menu_Queue.Dequeue();
                    Button_Texts.Add(button_name);
                    // Queued positions are used in order for as many names as there are positions;
                    // the remaining names fall back to the centred 50-pixel column.
                    if (Add_Menu_Queue_Vector.Count > 0) {
                        Vector2 pos = Add_Menu_Queue_Vector.Dequeue();
                        TextAni.Add(new BelreRo.TextAnimation(Parent.Handler_Font.DebugFontLarge, button_name, new Vector2(pos.X - Parent.Handler_Font.DebugFontLarge.MeasureString(button_name).X / 2, pos.Y)));
                    }
                    else {
                        TextAni.Add(new BelreRo.TextAnimation(Parent.Handler_Font.DebugFontLarge, button_name, new Vector2(640 - Parent.Handler_Font.DebugFontLarge.MeasureString(button_name).X / 2, DrawPos.Y + (Number_Of_Options * 50))));
                    }
                    AniEngine.Add(TextAni[Number_Of_Options]);
                    if (this.Number_Of_Options == 0) {
                        // The first rebuilt item's highlight starts after a delay of 1000; its
                        // colour modifier runs 2000 while the scale runs 1000.
                        AniEngine.Add(new BelreRo.Modifyers.ModifyerColor(TextAni[0], Color.Red, 1000, 2000, BelreRo.ModifyerEffects.Reverse));
                        AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(TextAni[0], 0.7f, 1000, 1000, BelreRo.ModifyerEffects.Reverse));

                    }
                    // Every unit of a rebuilt label starts at scale 0.
                    for (int I = 0; I < TextAni[Number_Of_Options]._Text_Animation.Length; I++) {
                        TextAni[Number_Of_Options]._Text_Animation[I].Scale = 0;
                    }
                    Number_Of_Options++;
                }
                // Invoked without a null check, so ClearedMenu must be assigned before a delayed
                // rebuild ends.
                ClearedMenu();
            }
            else {
                if (DelayTimer > 0) {
                    DelayTimer -= dt;
                }
            }
            // The animation engine advances on every call, including during the delay.
            AniEngine.Update(dt);

        }
        public void Draw(ref SpriteBatch sb) {
            AniEngine.Render(ref sb);
        }
    }
}
