// Stand-in for the Tnk ad plugin: its interstitial is never visible.
namespace TnkAd
{
    public class Plugin
    {
        private static Plugin instance;

        public static Plugin Instance => instance ?? (instance = new Plugin());

        public bool isInterstitialAdVisible() => false;

        public void onBackPressed()
        {
        }
    }
}
