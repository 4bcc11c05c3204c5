// Stand-in for the phone part of Xamarin.Essentials: its netstandard build throws on these members,
// so a process that plays the phone loads this assembly (same name, version 1.0.0.0) instead.
namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        /// <summary>
        /// The version of the app being run; the stand-in device sets it at start.
        /// </summary>
        public static string CurrentVersion { get; set; } = "1.0.0";
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }
}
