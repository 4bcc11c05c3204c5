// Stand-in for the app-store version plug-in, which no registry serves here. No store is reached: it
// holds the store's published version (by default the running one), compares the two as versions,
// and only records that the store was opened.
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static LatestVersion Current { get; } = new LatestVersion();
    }

    public class LatestVersion
    {
        /// <summary>
        /// The version the store publishes; null means the running version.
        /// </summary>
        public string VersaoPublicada { get; set; }

        /// <summary>
        /// When set, the store answers with this error.
        /// </summary>
        public Exception Erro { get; set; }

        public int LojaAberta { get; private set; }

        public Task<bool> IsUsingLatestVersion()
        {
            if (Erro != null)
                return Task.FromException<bool>(Erro);

            var instalada = new Version(VersionTracking.CurrentVersion);
            return Task.FromResult(instalada >= new Version(VersaoPublicada ?? VersionTracking.CurrentVersion));
        }

        public Task OpenAppInStore()
        {
            LojaAberta++;
            Console.WriteLine("[loja] aberta na página do aplicativo");
            return Task.CompletedTask;
        }
    }
}
