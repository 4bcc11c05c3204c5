namespace Veiculos.Shared
{
    public static class Parametros
    {
        /// <summary>
        /// Static field left null until assigned; every reader shares one value.
        /// </summary>
        public static string AdMobInterstitial;
    }
}
