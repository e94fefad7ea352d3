// Stand-in for Android.Content, which no registry serves here.
namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi";

        public virtual Context ApplicationContext
        {
            get { return Android.App.Application.Context; }
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case WifiService:
                    return new Android.Net.Wifi.WifiManager();
                default:
                    return null;
            }
        }
    }
}
