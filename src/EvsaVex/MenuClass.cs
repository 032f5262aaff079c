/*
 * Runs the game's front-end screens as a state machine keyed by the string CurrentMenu: splash
 * screen, main menu, level select and gallery, with credits and gallery pictures drawn as overlays
 * on top. Update sends input to the handler for the current state, then passes keyboard state to
 * the MenuHandlerClass button list unless an overlay is showing. Button presses come back through
 * the handler's events into OnButtonClicked, which rebuilds the button list and switches state.
 * Draw uses the same state to pick backgrounds and a 3x3 cursor. Choosing a world in level select
 * loads a level file and resets the parent's play state.
 */
namespace EvsaVex
{

public class MenuClass
{
	public Microsoft.Xna.Framework.Graphics.Texture2D LevelSelectScreen, LevelSelectCursor;
	public Microsoft.Xna.Framework.Graphics.Texture2D MenuSelectScreen;
	private Microsoft.Xna.Framework.Graphics.Texture2D HiddenGirl;
	private Microsoft.Xna.Framework.Graphics.Texture2D picturelocked;
	public MenuHandlerClass Buttons;
	private GameEngineClass Parent;
	private Microsoft.Xna.Framework.Graphics.Texture2D CreditsTexture;
	/// <summary>
	/// The values used are "splashscreen", "mainmenu", "levelselect" and "gallery"; in Update,
	/// "mainmenu" and any unknown value take the branch that checks the L key.
	/// </summary>
	private string CurrentMenu = "splashscreen";
	private bool ShowingCredits;
	/// <summary>
	/// Holds the current level number within each of the nine worlds, starting at 1; it becomes
	/// part of the level file number when a world is started.
	/// </summary>
	public byte[] Worlds = new byte[9];
	/// <summary>
	/// Counts of true entries decide two things: at 8 or more, Draw shows the HiddenGirl image and
	/// world 5 can be started. Gallery pictures for an index are shown only when its entry is true.
	/// </summary>
	public bool[] WorldsCompleted = new bool[9];
	/// <summary>
	/// Starts at 1, but OnButtonClicked overwrites it with the zero-based index (a - 1) whenever a
	/// world is started.
	/// </summary>
	public byte CurrentWorld = 1;
	/// <summary>
	/// While true, a gallery picture covers the screen and the button list receives no input.
	/// </summary>
	private bool showingGalleryPic;
	public MenuClass(GameEngineClass theparent)
	{
		// Each world starts at level 1 within it.
		for(int a=0; a < 9; a++)
		{
			this.Worlds[a] = 1;
		}
		
		this.Parent = theparent;
		this.Buttons = new MenuHandlerClass(theparent, new Microsoft.Xna.Framework.Vector2(480f, 350f));
		// Subscribing both events here ties the handler's presses and clears back to this class.
		this.Buttons.OnButtonPressed += new MenuHandlerClass.ButtonPressed(this.OnButtonClicked);
		this.Buttons.ClearedMenu += new MenuHandlerClass.MenuCleared(this.OnMenuCleared);
	}

	/// <summary>
	/// Must run before Draw, since every texture field stays null until it is loaded here.
	/// </summary>
	public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content)
	{
		this.MenuSelectScreen = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("imgs\\gui\\menuscreen");
		this.LevelSelectScreen = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("imgs\\gui\\selectlevel");
		this.LevelSelectCursor = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("imgs\\gui\\selectlevelcursor");
		this.CreditsTexture = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("imgs\\gui\\credits");
		this.HiddenGirl = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("imgs\\gui\\selectlevel_HIDDENgirls");
		this.picturelocked = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("imgs\\gui\\PICTUREnotUNLOCK");
		this.Buttons.LoadContent(Content);
	}

	public void Update(float dt)
	{
		// Keyboard A, B and Y and pad Y close the credits while held. Pad A, B and Start close
		// them only on the frame they change from released to pressed.
		if (this.ShowingCredits)
		{
			if ((this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.A) & this.Parent.lastkb.IsKeyUp(Microsoft.Xna.Framework.Input.Keys.A))
				|| (this.Parent.Pad1.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed & this.Parent.LastPad1.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Released)
				|| this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Y)
				|| this.Parent.Pad1.Buttons.Y == Microsoft.Xna.Framework.Input.ButtonState.Pressed
				|| this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.A)
				|| (this.Parent.Pad1.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed & this.Parent.LastPad1.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Released)
				|| this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.B)
				|| (this.Parent.Pad1.Buttons.B == Microsoft.Xna.Framework.Input.ButtonState.Pressed & this.Parent.LastPad1.Buttons.B == Microsoft.Xna.Framework.Input.ButtonState.Released)
				|| (this.Parent.Pad1.Buttons.Start == Microsoft.Xna.Framework.Input.ButtonState.Pressed & this.Parent.LastPad1.Buttons.Start == Microsoft.Xna.Framework.Input.ButtonState.Released))
			{
				this.ShowingCredits = false;
			}
		}
		else
		{
			if (this.CurrentMenu == "splashscreen")
			{
				this.UpdateSplashScreen();
			}
			else
			{
				if (this.CurrentMenu == "levelselect")
				{
					this.UpdateLevelSelect();
				}
				else
				{
					if (this.CurrentMenu == "gallery")
					{
						this.UpdateGallery();
					}
					else
					{
						// Holding L in the main menu, or in any unlisted state, turns on level
						// editor mode.
						if (this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.L))
						{
							this.Parent.LevelEditorMode = true;
						}
					}
				}
			}
		}
	
		// Runs after the state dispatch, so UpdateGallery may already have closed the picture this
		// frame. Copying Pad1 into LastPad1 makes any later pad check that compares the two see no
		// new press this frame.
		if (this.CurrentMenu == "gallery" && this.showingGalleryPic
			&& ((this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.A) & this.Parent.lastkb.IsKeyUp(Microsoft.Xna.Framework.Input.Keys.A))
				|| (this.Parent.Pad1.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed & this.Parent.LastPad1.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Released)
				|| (this.Parent.Pad1.Buttons.B == Microsoft.Xna.Framework.Input.ButtonState.Pressed & this.Parent.LastPad1.Buttons.B == Microsoft.Xna.Framework.Input.ButtonState.Released)))
		{
			this.showingGalleryPic = false;
			this.Parent.LastPad1 = this.Parent.Pad1;
		}
	
		// The button list only gets input while neither overlay is up.
		if (!this.ShowingCredits && !this.showingGalleryPic)
		{
			this.Buttons.Update(this.Parent.kb, this.Parent.lastkb, dt);
		}
	}

	/// <summary>
	/// Holding Y, or pad Y, rebuilds the main menu list, with Purchase added only in trial mode,
	/// and leaves game mode.
	/// </summary>
	public void UpdateLevelSelect()
	{
		if (this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Y) || this.Parent.Pad1.Buttons.Y == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
		{
			this.CurrentMenu = "mainmenu";
			this.Buttons.Clear();
			this.Buttons.Add_Menu_Item("Play");
			this.Buttons.Add_Menu_Item("Gallery");
			if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
			{
				this.Buttons.Add_Menu_Item("Purchase");
			}
		
			this.Buttons.Add_Menu_Item("Credits");
			this.Buttons.Add_Menu_Item("Exit");
			this.Parent.GameMode = false;
		}
	
	}

	/// <summary>
	/// Clears to black first. Splash, grid screens (level select and gallery) and all other menus
	/// each draw their own background, then overlays go on top.
	/// </summary>
	public void Draw(float dt, ref Microsoft.Xna.Framework.Graphics.SpriteBatch sb)
	{
		this.Parent.Parent.graphics.GraphicsDevice.Clear(Microsoft.Xna.Framework.Color.Black);
		if (this.CurrentMenu == "splashscreen")
		{
			this.DrawSplashScreen(ref sb);
		}
		else
		{
			if (this.CurrentMenu == "levelselect" || this.CurrentMenu == "gallery")
			{
				sb.Draw(LevelSelectScreen, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
				// X becomes Current_Option modulo 3 through repeated subtraction, and Y is the
				// group of three it falls in. For example, option 7 gives X 7→4→1 and Y 2, which
				// puts the cursor at (1*150+398, 2*150+144) = (548, 444).
				Microsoft.Xna.Framework.Vector2 newpos = new Microsoft.Xna.Framework.Vector2(this.Buttons.Current_Option, 2f);
				while (newpos.X > 2f)
				{
					newpos.X = newpos.X - 3;
				}
			
				if (this.Buttons.Current_Option <= 2)
				{
					newpos.Y = 0f;
				}
				else
				{
					if (this.Buttons.Current_Option <= 5)
					{
						newpos.Y = 1f;
					}
					else
					{
						newpos.Y = 2f;
					}
				
				}
			
				int completedworlds = 0;
				foreach (var worldcomplete in this.WorldsCompleted)
				{
					
					if (worldcomplete == true)
					{
						completedworlds++;
					}
				
				}
			
				// This needs 8 or more of the 9 completed flags.
				if (completedworlds >= 8)
				{
					sb.Draw(HiddenGirl, new Microsoft.Xna.Framework.Vector2(0f, 0f), Microsoft.Xna.Framework.Color.White);
				}
			
				sb.Draw(LevelSelectCursor, newpos * new Microsoft.Xna.Framework.Vector2(150f, 150f) + new Microsoft.Xna.Framework.Vector2(398f, 144f), Microsoft.Xna.Framework.Color.White);
			}
			else
			{
				if (this.CurrentMenu == "mainmenu")
				{
					sb.Draw(this.MenuSelectScreen, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
				}
			
				// The button list is drawn only outside the splash and grid screens.
				this.Buttons.Draw(ref sb);
			}
		
		}
	
		if (this.ShowingCredits)
		{
			sb.Draw(CreditsTexture, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
		}
	
		if (this.CurrentMenu == "gallery" && this.showingGalleryPic)
		{
			// The same Current_Option indexes both WorldsCompleted and Parent.Pics, so an
			// unfinished world shows the locked picture instead.
			if (!this.WorldsCompleted[this.Buttons.Current_Option])
			{
				sb.Draw(picturelocked, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
			}
			else
			{
				sb.Draw(Parent.Pics[this.Buttons.Current_Option], Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
			}
		
		}
	
	}

	/// <summary>
	/// The text is drawn four times: shadow layers offset by (+6,+6), (+2,+2) and (-2,-2), then the
	/// white copy at (380,400) drawn last so it ends up on top.
	/// </summary>
	public void DrawSplashScreen(ref Microsoft.Xna.Framework.Graphics.SpriteBatch sb)
	{
		sb.Draw(this.MenuSelectScreen, Microsoft.Xna.Framework.Vector2.Zero, Microsoft.Xna.Framework.Color.White);
		sb.DrawString(Parent.Handler_Font.DebugFontExtraLarge, "Press A TO START", new Microsoft.Xna.Framework.Vector2(386f, 406f), Microsoft.Xna.Framework.Color.DarkBlue);
		sb.DrawString(Parent.Handler_Font.DebugFontExtraLarge, "Press A TO START", new Microsoft.Xna.Framework.Vector2(382f, 402f), Microsoft.Xna.Framework.Color.Blue);
		sb.DrawString(Parent.Handler_Font.DebugFontExtraLarge, "Press A TO START", new Microsoft.Xna.Framework.Vector2(378f, 398f), Microsoft.Xna.Framework.Color.Blue);
		sb.DrawString(Parent.Handler_Font.DebugFontExtraLarge, "Press A TO START", new Microsoft.Xna.Framework.Vector2(380f, 400f), Microsoft.Xna.Framework.Color.White);
	}

	public void UpdateSplashScreen()
	{
		// Checks pads One to Four in order, and the first pad holding A becomes CurrentPad; the
		// break means a lower index wins.
		for (Microsoft.Xna.Framework.PlayerIndex i = Microsoft.Xna.Framework.PlayerIndex.One; i <= Microsoft.Xna.Framework.PlayerIndex.Four; i++)
		{
			Microsoft.Xna.Framework.Input.GamePadState padstate = Microsoft.Xna.Framework.Input.GamePad.GetState(i);
			if (padstate.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
			{
				Parent.CurrentPad = i;
				break;
			}
		
		}

		// Only Enter or Pad1's A starts the game here. A press on another pad only changes
		// CurrentPad until that happens.
		if (this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Enter) || this.Parent.Pad1.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
		{
			// New player-data and storage-device handlers are created, then the device is
			// requested for CurrentPad, and LoadPlayerData is flagged before the main menu is
			// built.
			this.Parent.Handler_Player_Saving_And_Loading = new PlayerData(this.Parent);
			this.Parent.Handler_Storage_Device = new GetDeviceClass(this.Parent.Parent.Content, null, this.Parent);
			this.Parent.Handler_Storage_Device.getdevice(ref this.Parent.GlobalTime, this.Parent.CurrentPad);
			this.Parent.LoadPlayerData = true;
			this.CurrentMenu = "mainmenu";
			this.Buttons.Clear();
			this.Buttons.Add_Menu_Item("Play");
			this.Buttons.Add_Menu_Item("Gallery");
			if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
			{
				this.Buttons.Add_Menu_Item("Purchase");
			}
		
			this.Buttons.Add_Menu_Item("Credits");
			this.Buttons.Add_Menu_Item("Exit");
			// Copying the current keyboard and pad states into the last states means any check
			// comparing them sees no fresh press. Buttons.Update runs later in this same frame and
			// gets these equal keyboard states.
			this.Parent.lastkb = this.Parent.kb;
			this.Parent.LastPad1 = this.Parent.Pad1;
		}
	
	}

	public void OnButtonClicked(string name)
	{
		// Purchase needs, in order, at least one signed-in gamer, a gamer at CurrentPad, a Live
		// sign-in, and purchase privilege. Each failed step shows its own error message.
		if (name == "purchase")
		{
			if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers.Count > 0)
			{
				if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[this.Parent.CurrentPad] != null)
				{
					if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[this.Parent.CurrentPad].IsSignedInToLive)
					{
						if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[this.Parent.CurrentPad].Privileges.AllowPurchaseContent)
						{
							Microsoft.Xna.Framework.GamerServices.Guide.ShowMarketplace(this.Parent.CurrentPad);
						}
						else
						{
							this.Parent.Handler_Message.NewMsg("Error", "You must have permission", "to purchase content");
						}
					
					}
					else
					{
						this.Parent.Handler_Message.NewMsg("Error", "You must be signed in to live");
					}
				
				}
				else
				{
					this.Parent.Handler_Message.NewMsg("Error", "You must be signed in");
				}
			
			}
			else
			{
				this.Parent.Handler_Message.NewMsg("Error", "You must be signed in");
			}
		
		}
	
		if (name == "exit")
		{
			this.Parent.Parent.Exit();
		}
	
		if (name == "credits")
		{
			this.ShowingCredits = true;
		}
	
		// The gallery and play branches build the same nine world buttons in a 3x3 layout. Columns
		// sit at x 300, 630 and 960 and rows at y 200, 300 and 400, so worlds 1-3 fill the first
		// column. Only the Clear_Buttons argument and the resulting state differ.
		if (name == "gallery")
		{
			this.Buttons.Clear_Buttons(1000f);
			this.Buttons.AniEngine.ClearAllMods();
			for (int index = 0; index < this.Buttons.TextAni.Count; index++)
			{
				this.Buttons.AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(this.Buttons.TextAni[index], 0f, 100f, 800f, BelreRo.ModifyerEffects.None));
			}
		
			this.Buttons.Add_Menu_Item("World 1", new Microsoft.Xna.Framework.Vector2(300f, 200f));
			this.Buttons.Add_Menu_Item("World 2", new Microsoft.Xna.Framework.Vector2(300f, 300f));
			this.Buttons.Add_Menu_Item("World 3", new Microsoft.Xna.Framework.Vector2(300f, 400f));
			this.Buttons.Add_Menu_Item("World 4", new Microsoft.Xna.Framework.Vector2(630f, 200f));
			this.Buttons.Add_Menu_Item("World 5", new Microsoft.Xna.Framework.Vector2(630f, 300f));
			this.Buttons.Add_Menu_Item("World 6", new Microsoft.Xna.Framework.Vector2(630f, 400f));
			this.Buttons.Add_Menu_Item("World 7", new Microsoft.Xna.Framework.Vector2(960f, 200f));
			this.Buttons.Add_Menu_Item("World 8", new Microsoft.Xna.Framework.Vector2(960f, 300f));
			this.Buttons.Add_Menu_Item("World 9", new Microsoft.Xna.Framework.Vector2(960f, 400f));
			this.CurrentMenu = "gallery";
			this.Parent.Handler_Sound.setmode("gallery");
			// Returning here keeps the name out of the world loop below.
			return;
		}
	
		if (name == "play")
		{
			this.Buttons.Clear_Buttons(100f);
			this.Buttons.AniEngine.ClearAllMods();
			for (int index = 0; index < this.Buttons.TextAni.Count; index++)
			{
				this.Buttons.AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(this.Buttons.TextAni[index], 0f, 100f, 800f, BelreRo.ModifyerEffects.None));
			}
		
			this.Buttons.Add_Menu_Item("World 1", new Microsoft.Xna.Framework.Vector2(300f, 200f));
			this.Buttons.Add_Menu_Item("World 2", new Microsoft.Xna.Framework.Vector2(300f, 300f));
			this.Buttons.Add_Menu_Item("World 3", new Microsoft.Xna.Framework.Vector2(300f, 400f));
			this.Buttons.Add_Menu_Item("World 4", new Microsoft.Xna.Framework.Vector2(630f, 200f));
			this.Buttons.Add_Menu_Item("World 5", new Microsoft.Xna.Framework.Vector2(630f, 300f));
			this.Buttons.Add_Menu_Item("World 6", new Microsoft.Xna.Framework.Vector2(630f, 400f));
			this.Buttons.Add_Menu_Item("World 7", new Microsoft.Xna.Framework.Vector2(960f, 200f));
			this.Buttons.Add_Menu_Item("World 8", new Microsoft.Xna.Framework.Vector2(960f, 300f));
			this.Buttons.Add_Menu_Item("World 9", new Microsoft.Xna.Framework.Vector2(960f, 400f));
			this.CurrentMenu = "levelselect";
			return;
		}
	
		if (name == "back")
		{
			this.Buttons.Clear_Buttons(1000f);
			this.Buttons.AniEngine.ClearAllMods();
			for (int index = 0; index < this.Buttons.TextAni.Count; index++)
			{
				this.Buttons.AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(this.Buttons.TextAni[index], 0f, 100f, 800f, BelreRo.ModifyerEffects.None));
			}
		
			this.Buttons.Add_Menu_Item("Play");
			this.Buttons.Add_Menu_Item("Gallery");
			if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
			{
				this.Buttons.Add_Menu_Item("purchase");
			}
		
			this.Buttons.Add_Menu_Item("Credits");
			this.Buttons.Add_Menu_Item("Exit");
			return;
		}
	
		// Every name not handled with a return above reaches this line, including purchase, exit
		// and credits, so the flag is reset for those too.
		this.Parent.IsNotavalibleindemo = false;
		// Matches the lowercase names "world 1" to "world 9".
		for (int a = 1; a < 10; a++)
		{
			if (name == "world " + a.ToString())
			{
				if (this.CurrentMenu == "levelselect")
				{
					int completedworlds = 0;
					foreach (var world in this.WorldsCompleted)
					{
						
						if (world == true)
						{
							completedworlds++;
						}
					
					}
				
					// World 5 starts only with 8 or more worlds completed. Any other world always
					// starts.
					if (completedworlds >= 8 || name != "world 5")
					{
						this.Parent.Handler_Sound.setmode("game");
						if (!Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
						{
							Parent.IsNotavalibleindemo = false;
						}
						else
						{
							// In trial mode, a world whose progress is past its first level sets
							// the flag and a 4000 timer, and loading continues below.
							if (this.Worlds[a - 1] > 1 && Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
							{
								Parent.IsNotavalibleindemo = true;
								this.Parent.Notavalibeindemotime = 4000f;
							}
						
						}
					
						// The file number is (a - 1) * 6 + Worlds[a - 1]. For example, World 3 at
						// progress 2 gives 2*6+2 = 14, so levels\level14.lvl under the content
						// root is loaded from the storage device.
						this.Parent.Handler_Level_Saving_And_Loading.LoadLevel(this.Parent.Parent.Content.RootDirectory + "\\levels\\level" + ((a - 1) * 6 + this.Worlds[a - 1]).ToString() + ".lvl", this.Parent.Handler_Storage_Device.MainDevice);
						this.CurrentWorld = (byte)(a - 1);
						// The level is reset after loading. Then the UFO is placed at x -300
						// moving +10 in x, the player is reset, and each non-null enemy below
						// EnemyPointer goes back to its start location at the same index.
						this.Parent.ResetLevel();
						this.Parent.Ufo_Pos = new Microsoft.Xna.Framework.Vector2(-300f, 50f);
						this.Parent.Ufo_Vel = new Microsoft.Xna.Framework.Vector2(10f, 0f);
						this.Parent.GameMode = true;
						this.Parent.PlayerOne.Reset();
						for (int enemy = 0; enemy < this.Parent.EnemyPointer; enemy++)
						{
							if (this.Parent.Enemys[enemy] != null)
							{
								this.Parent.Enemys[enemy].Reset(ref this.Parent.Level_Editor_Enemys_StartLoc[enemy]);
							}
						
						}
					
					}
				
					// In level select the loop ends after the matching world. In the gallery the
					// match only opens the picture, and no later name can match.
					break;
				}
				else
				{
					this.showingGalleryPic = true;
				}
			
			}
		
		}
	}

	public void OnMenuCleared()
	{
		// In the main menu nothing is added. In other states, each text animation gets a scale
		// modifier.
		if (this.CurrentMenu != "mainmenu")
		{
			for (int a = 0; a < this.Buttons.TextAni.Count; a++)
			{
				this.Buttons.AniEngine.Add(new BelreRo.Modifyers.ModifyerScale(this.Buttons.TextAni[a], 1f, 0f, 1000f, BelreRo.ModifyerEffects.None));
			}
		
		}
	
	}

	public void UpdateMainMenu()
	{
	}

	/// <summary>
	/// While a picture is shown, any of the listed keys or pad presses closes it. Otherwise Y
	/// returns to the main menu, leaves game mode and switches sound back to "menu".
	/// </summary>
	public void UpdateGallery()
	{
		if (this.showingGalleryPic)
		{
			if (this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Y)
				|| this.Parent.Pad1.Buttons.Y == Microsoft.Xna.Framework.Input.ButtonState.Pressed
				|| this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.A)
				|| (this.Parent.Pad1.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Pressed & this.Parent.LastPad1.Buttons.A == Microsoft.Xna.Framework.Input.ButtonState.Released)
				|| this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.B)
				|| (this.Parent.Pad1.Buttons.B == Microsoft.Xna.Framework.Input.ButtonState.Pressed & this.Parent.LastPad1.Buttons.B == Microsoft.Xna.Framework.Input.ButtonState.Released)
				|| (this.Parent.Pad1.Buttons.Start == Microsoft.Xna.Framework.Input.ButtonState.Pressed & this.Parent.LastPad1.Buttons.Start == Microsoft.Xna.Framework.Input.ButtonState.Released))
			{
				this.showingGalleryPic = false;
			}
		}
		else
		{
			if (this.Parent.kb.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Y) || this.Parent.Pad1.Buttons.Y == Microsoft.Xna.Framework.Input.ButtonState.Pressed)
			{
				this.CurrentMenu = "mainmenu";
				this.Buttons.Clear();
				this.Buttons.Add_Menu_Item("Play");
				this.Buttons.Add_Menu_Item("Gallery");
				if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
				{
					this.Buttons.Add_Menu_Item("Purchase");
				}
			
				this.Buttons.Add_Menu_Item("Credits");
				this.Buttons.Add_Menu_Item("Exit");
				this.Parent.GameMode = false;
				this.Parent.Handler_Sound.setmode("menu");
			}
		
		}
	
	}

	public void DrawGallery()
	{
	}

}
}
