// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, Marketplace and the Guide),
// which MonoGame does not have. Nobody is signed in, the Guide is never visible, ShowSignIn and ShowMarketplace
// change nothing, and the game is in trial mode (unpaid). The storage device selector completes at once with
// the one storage device, as XNA did on Windows.
using System;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        static readonly StorageDevice Device = new StorageDevice();

        // XNA's own switch for trial mode; it stays on (unpaid) unless a test turns it off
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            Task<StorageDevice> selector = new Task<StorageDevice>(s => Device, state);
            selector.RunSynchronously();
            callback(selector);
            return selector;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }
    }

    public class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; private set; }
    }

    public class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive { get; private set; }
        public GamerPrivileges Privileges { get; private set; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; private set; }
    }

    // nobody is signed in
    public class SignedInGamerCollection
    {
        public int Count
        {
            get { return 0; }
        }

        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }
}
