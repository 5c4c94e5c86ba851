/*
 * Launcher activity that shows a splash layout and sets up shared application state. That state is
 * a new session event, an empty characteristic list, the device dictionaries and a phone-or-tablet
 * flag. It then waits 1.5 seconds and starts MainActivity, and NoHistory keeps it off the back
 * stack.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using SELDETO.PCL.Models;

namespace SELDETO.Droid.Multimanikin
{
    [Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard,
    MainLauncher = true, NoHistory = true, Theme = "@style/Theme.Zalrevel", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SplashScreenActivity : Activity
    {
        private AndroidApplication _androidApplication;

        protected override async void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);      
            SetContentView(Resource.Layout.StartSplashActivity);

            _androidApplication = ApplicationContext as AndroidApplication;
            _androidApplication.SessionEvent = new SessionEvent();

            _androidApplication.Characteristics = new System.Collections.Generic.List<Zalrevel.PCL.Bluetooth.BLE.ICharacteristic>();
            // Existing connected devices are kept, while the tracking dictionary below is always
            // replaced.
            if (_androidApplication.ConnectedDeviceCollections == null)
            {
                _androidApplication.ConnectedDeviceCollections = new System.Collections.Concurrent.ConcurrentDictionary<System.Guid, DeviceCollection>();
            }
            _androidApplication.TrackConnectedDeviceCollections = new System.Collections.Concurrent.ConcurrentDictionary<System.Guid, Fragments.ConnectInitiation>();
            _androidApplication.IsPhone = !IsTablet(this);

            await Task.Delay(1500);
            this.StartActivity(typeof(MainActivity));
        }

        public static bool IsTablet(Context context)
        {
            // The context must be an Activity, or the cast throws.
            var display = ((Activity)context).WindowManager.DefaultDisplay;

            DisplayMetrics displayMetrics = new DisplayMetrics();
            display.GetMetrics(displayMetrics);

            // Pixels divided by density give inches. For example, 1080x1920 at 480 dpi gives 2.25
            // by 4 inches and a diagonal of about 4.59 inches, so a phone.
            double x = (double)displayMetrics.WidthPixels / (double)displayMetrics.DensityDpi;
            double y = (double)displayMetrics.HeightPixels / (double)displayMetrics.DensityDpi;

            double screenInches = System.Math.Sqrt(System.Math.Pow(x, 2) + System.Math.Pow(y, 2));

            // A diagonal of 6.75 inches or more counts as a tablet.
            if (screenInches >= 6.75)
            {
                return true;
            }
            return false;
        }
    }
}
