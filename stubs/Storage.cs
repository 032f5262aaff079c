// Stand-in for XNA 3.1's Microsoft.Xna.Framework.Storage, which MonoGame does not have.
// A small working replacement of the storage device: a container is a real folder on disk,
// made when it is opened, under the user's data folder (SavedGames/BeachBubbles/<container name>).
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal StorageDevice()
        {
        }

        public bool IsConnected
        {
            get { return true; }
        }

        public long FreeSpace
        {
            get { return new DriveInfo(Root).AvailableFreeSpace; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(this, System.IO.Path.Combine(Root, titleName));
        }

        static string Root
        {
            get { return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "SavedGames", "BeachBubbles"); }
        }
    }

    public class StorageContainer : IDisposable
    {
        public static string TitleLocation
        {
            get { return AppContext.BaseDirectory; }
        }

        public string Path { get; private set; }
        public StorageDevice StorageDevice { get; private set; }

        internal StorageContainer(StorageDevice device, string path)
        {
            StorageDevice = device;
            Path = path;
            Directory.CreateDirectory(path);
        }

        public void Dispose()
        {
        }
    }
}
