// Stand-in for the ad network plug-in, which no registry serves here. No ad network is reached: an
// interstitial asked for is reported loaded a moment later, and showing it is only recorded.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MarcTron.Plugin
{
    public static class CrossMTAdmob
    {
        public static MTAdmob Current { get; } = new MTAdmob();
    }

    public class MTAdmob
    {
        private int interstitialsPedidos;
        private int interstitialsMostrados;

        public event EventHandler OnInterstitialLoaded;

        public int InterstitialsPedidos => interstitialsPedidos;

        public int InterstitialsMostrados => interstitialsMostrados;

        public void LoadInterstitial(string adUnit)
        {
            Interlocked.Increment(ref interstitialsPedidos);
            Task.Delay(200).ContinueWith(_ => OnInterstitialLoaded?.Invoke(this, EventArgs.Empty));
        }

        public void ShowInterstitial()
        {
            Interlocked.Increment(ref interstitialsMostrados);
            Console.WriteLine("[anúncio] interstitial mostrado");
        }
    }
}
