namespace Veiculos.Shared
{
    public static class Parametros
    {
        /// <summary>
        /// Static field left null until assigned; every reader shares one value.
        /// </summary>
        public static string AdMobInterstitial;

        /// <summary>
        /// The state's IPVA and public-debt services; a run or test points them at a stand-in.
        /// </summary>
        public static string UrlIpva = "https://www.fazenda.rj.gov.br/ipva";
        public static string UrlDividaAtiva = "https://www.fazenda.rj.gov.br/dividaativa";

        /// <summary>
        /// Proxy for those services; null means a direct connection.
        /// </summary>
        public static string Proxy;
    }
}
