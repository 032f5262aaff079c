/*
 * Persists which of nine worlds are completed, and obtains the storage device to write them to.
 * PlayerData copies the menu's WorldsCompleted flags into a PlayerDatuma and reads or writes it as
 * XML in a file inside the "Levels" container. Loading a file that does not exist immediately
 * saves the current flags to create it. GetDeviceClass drives the device selector through its
 * GotDevice state: 0 while a device is being requested, 1 when the player closed the selector
 * without choosing (saving disabled, a flag texture drawn), and 2 once a device is held. Update
 * must run each frame, and getdevice must be called to begin a request.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace EvsaVex
{
    #region Current
    /// <summary>
    /// Serialized snapshot of world completion, one flag per world index 0 to 8.
    /// </summary>
    [Serializable]
    public struct PlayerDatuma
    {
        public bool[] CompleatedLevels;

        /// <summary>
        /// Copies the first nine entries of the menu's WorldsCompleted, so that array must hold at
        /// least nine.
        /// </summary>
        public PlayerDatuma(GameEngineClass parent)
        {
            CompleatedLevels = new bool[9];
            for (int i = 0; i < 9; i++)
            {
                CompleatedLevels[i] = parent.Menu.WorldsCompleted[i];
            }
        }
    }

    [Serializable]
    public class PlayerData
    {
        public float PercentComplete;
        public PlayerDatuma Level;
        public GameEngineClass Parent;

        public PlayerData(GameEngineClass TheParent)
        {
            Parent = TheParent;
        }

        /// <summary>
        /// Restores completion flags from the file into Parent.Menu.WorldsCompleted. Does nothing
        /// when file or device is null, and when the file is missing it writes the current flags
        /// out as a new save instead.
        /// </summary>
        public void LoadLevel(string file, StorageDevice device)
        {
            if (file != null && device != null)
            {
                StorageContainer container = null;
                bool CreateFile = false;
                if (device != null)
                {
                    container = device.OpenContainer("Levels");
                }
                // Get the path of the save game.

                string filename = Path.Combine(container.Path, file);

                // If the file exists, load it.
                if (File.Exists(filename))
                {
                    // Open the file.
                    FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read);

                    try
                    {
                        // Read the data from the file.
                        XmlSerializer serializer = new XmlSerializer(typeof(PlayerDatuma));
                        Level = new PlayerDatuma();
                        Level = (PlayerDatuma)serializer.Deserialize(stream);
                        // Exactly nine flags are copied back, so a saved array shorter than nine
                        // throws here; the finally block still closes the stream.
                        for (int i = 0; i < 9; i++)
                        {
                            Parent.Menu.WorldsCompleted[i] = Level.CompleatedLevels[i];
                        }
                    }
                    finally
                    {
                        // Close the file.
                        stream.Close();
                    }
                }
                else
                {
                    // Saving waits until the container below is disposed, so SaveLevel, which
                    // opens its own "Levels" container, never runs while this one is still open.
                    CreateFile = true;
                }

                if (device != null) container.Dispose();

                if (CreateFile)
                {
                    SaveLevel(file, device);
                }
            }
        }

        /// <summary>
        /// Writes the current menu completion flags, rebuilding Level from Parent at save time
        /// rather than reusing whatever was last loaded.
        /// </summary>
        public void SaveLevel(string file, StorageDevice device)
        {
            // Open the file, creating it if necessary
            StorageContainer container = device.OpenContainer("Levels");
            string filename = Path.Combine(container.Path, file);

            // Writes only when more than 204800 bytes (200 * 1024) are free; otherwise the file is
            // left as it was and the container is still disposed.
            if (container.StorageDevice.FreeSpace > (200 * 1024))
            {
                // FileMode.Create overwrites any existing save with the new XML.
                FileStream stream = File.Open(filename, FileMode.Create);
                try
                {
                    // Convert the object to XML data and put it in the stream
                    Level = new PlayerDatuma(Parent);

                    XmlSerializer serializer = new XmlSerializer(typeof(PlayerDatuma));
                    serializer.Serialize(stream, Level);
                }
                finally
                {
                    // Close the file
                    stream.Close();
                }
            }
            // Dispose the container, to commit changes
            container.Dispose();
        }
    }
    #endregion

    public class GetDeviceClass
    {
        public StorageDevice MainDevice;
        /// <summary>
        /// 0 means a request is pending or nothing has been asked yet, 1 means the selector closed
        /// without a device, 2 means a device was selected; Update and Draw branch on it.
        /// </summary>
        public byte GotDevice = 0;
        bool GetDeviceRequest = false;
        Texture2D DeviceFlag;
        /// <summary>
        /// True while the asynchronous selector is open, so Update does not start a second one.
        /// </summary>
        bool SelectingDevice = false;
        /// <summary>
        /// Marks that devicetime holds the start of the current attempt; the selector opens only
        /// after 100 ms of game time have passed since then.
        /// </summary>
        bool firsttry = false;
        GameEngineClass parent;
        private TimeSpan devicetime = TimeSpan.Zero;

        public GetDeviceClass(Microsoft.Xna.Framework.Content.ContentManager Content, string path,GameEngineClass theparent)
        {
            if (!string.IsNullOrEmpty(path))
            {
                DeviceFlag = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>(path);
            }
            parent = theparent;
        }

        public void Update(Microsoft.Xna.Framework.PlayerIndex curindex, ref GameTime time)
        {

            if (GotDevice == 0)
            {
                if (GetDeviceRequest & !SelectingDevice)
                {

                    if (!firsttry)
                    {
                        devicetime = time.TotalGameTime;
                        firsttry = true;
                    }

                    // If the player at curindex is no longer signed in, the held device is dropped
                    // so a new one is requested.
                    if (Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[curindex] == null & MainDevice != null)
                    {
                        MainDevice = null;
                    }

                    if (MainDevice == null || MainDevice.IsConnected == false)
                    {

                        // Example: an attempt that started at 2000 ms of total game time can open
                        // the selector on the first frame after 2100 ms.
                        if (devicetime.TotalMilliseconds + 100 < time.TotalGameTime.TotalMilliseconds)
                        {
                            // make sure the guide isn't visible and showing a device selector
                            if (Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
                            {
                                // Clearing firsttry restarts the 100 ms wait on the next frame, so
                                // each frame the Guide is visible pushes the selector back.
                                firsttry = false;
                                return;
                            }
                            // If starting the selector throws, SelectingDevice stays false and the
                            // attempt repeats on a later frame.
                            try
                            {
                                Microsoft.Xna.Framework.GamerServices.Guide.BeginShowStorageDeviceSelector(findstoragedevice, "getdevice");
                                SelectingDevice = true;
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            else if (GotDevice == 2)
            {
                if (!MainDevice.IsConnected)
                {
                    try
                    {
                        // getdevice drops back to state 0 only when no request is pending, and the
                        // next line clears the request either way. After a disconnect, Update
                        // therefore reaches state 0 within two frames and then waits there until
                        // getdevice is called again.
                        getdevice(ref time, curindex);
                        GetDeviceRequest = false;
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Completion callback of the selector. A null result means the player closed it without
        /// choosing, which disables saving and shows a message.
        /// </summary>
        private void findstoragedevice(IAsyncResult result)
        {
            MainDevice = Microsoft.Xna.Framework.GamerServices.Guide.EndShowStorageDeviceSelector(result);

            SelectingDevice = false;

            if (MainDevice == null)
            {
                GotDevice = 1;
                parent.Handler_Message.NewMsg("No Device Selected","Saving Disabled.");
            }
            else
            {
                GotDevice = 2;
            }

        }

        /// <summary>
        /// Starts a new request by clearing the device and state so the following Updates reopen
        /// the selector; a call while a request is already pending has no effect.
        /// </summary>
        public void getdevice(ref GameTime time, Microsoft.Xna.Framework.PlayerIndex curindex)
        {
            if (!GetDeviceRequest)
            {
                GetDeviceRequest = true;
                MainDevice = null;
                GotDevice = 0;
                firsttry = false;
                return;
            }
            else
            {
                return;
            }
        }

        public void Draw(ref Microsoft.Xna.Framework.Graphics.SpriteBatch sb)
        {
            // The DeviceFlag texture is drawn at the screen origin only while saving is disabled.
            if (GotDevice == 1)
            {
                sb.Draw(DeviceFlag, Vector2.Zero, Color.White);
            }
        }
    }
}
