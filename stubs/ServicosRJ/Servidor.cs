// Stand-in for the state's IPVA and public-debt services, which can't be reached from here. It
// serves on 127.0.0.1 what the app asks of them, computed from its own data file (dados.json): a
// random captcha per cookie session, drawn as a BMP image; the lookup by RENAVAM and captcha; the
// page of each pending tax year; the public-debt entries. While EmAtualizacao is set, every call
// answers 503 with the update message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json.Linq;

namespace ServicosRJ
{
    public class Servidor : IDisposable
    {
        private static readonly string[] Digitos =
        {
            "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
            "111100111001111", "111100111101111", "111001001001001", "111101111101111", "111101111001111"
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly JObject dados;
        private readonly Dictionary<string, Sessao> sessoes = new Dictionary<string, Sessao>();
        private readonly Random random = new Random();

        public Servidor()
        {
            using (var leitor = new StreamReader(typeof(Servidor).Assembly.GetManifestResourceStream("dados.json")))
                dados = JObject.Parse(leitor.ReadToEnd());

            var porta = PortaLivre();
            Endereco = $"http://127.0.0.1:{porta}/";
            listener.Prefixes.Add(Endereco);
            listener.Start();
            Task.Run(AtendeAsync);
        }

        public string Endereco { get; }

        public string UrlIpva => Endereco + "ipva/";

        public string UrlDividaAtiva => Endereco + "dividaativa";

        public bool EmAtualizacao { get; set; }

        /// <summary>
        /// The captcha issued last, since no one reads the image here.
        /// </summary>
        public string UltimoCaptcha { get; private set; }

        public void Dispose() => listener.Close();

        private static int PortaLivre()
        {
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var porta = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return porta;
        }

        private async Task AtendeAsync()
        {
            while (listener.IsListening)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Responde(contexto));
            }
        }

        private void Responde(HttpListenerContext contexto)
        {
            var pedido = contexto.Request;
            var resposta = contexto.Response;
            byte[] corpo;
            if (EmAtualizacao)
            {
                resposta.StatusCode = 503;
                corpo = Texto(resposta, "Sistema em atualização. Tente novamente mais tarde.");
            }
            else
            {
                var sessao = SessaoDe(pedido, resposta);
                switch (pedido.Url.AbsolutePath)
                {
                    case "/ipva/captcha":
                        corpo = Captcha(sessao, resposta);
                        break;
                    case "/ipva/consulta":
                        string formulario;
                        using (var leitor = new StreamReader(pedido.InputStream, Encoding.UTF8))
                            formulario = leitor.ReadToEnd();
                        var campos = HttpUtility.ParseQueryString(formulario);
                        corpo = Texto(resposta, Consulta(sessao, campos["renavam"], campos["captcha"]));
                        break;
                    case "/ipva/exercicio":
                        corpo = Texto(resposta, Exercicio(sessao, pedido.QueryString["ano"]));
                        break;
                    case "/dividaativa":
                        corpo = Texto(resposta, DividaAtiva(pedido.QueryString["renavam"]));
                        break;
                    default:
                        resposta.StatusCode = 404;
                        corpo = Texto(resposta, "Não encontrado.");
                        break;
                }
            }
            resposta.OutputStream.Write(corpo, 0, corpo.Length);
            resposta.Close();
        }

        private Sessao SessaoDe(HttpListenerRequest pedido, HttpListenerResponse resposta)
        {
            lock (sessoes)
            {
                var id = pedido.Cookies["sessao"]?.Value;
                if (id == null || !sessoes.ContainsKey(id))
                {
                    id = Guid.NewGuid().ToString("N");
                    sessoes[id] = new Sessao();
                    resposta.AppendCookie(new Cookie("sessao", id, "/"));
                }
                return sessoes[id];
            }
        }

        private byte[] Captcha(Sessao sessao, HttpListenerResponse resposta)
        {
            lock (random)
                sessao.Captcha = random.Next(10000).ToString("D4");
            UltimoCaptcha = sessao.Captcha;
            resposta.ContentType = "image/bmp";
            return Bitmap(sessao.Captcha);
        }

        private string Consulta(Sessao sessao, string renavam, string captcha)
        {
            // A captcha serves one lookup only.
            var esperado = sessao.Captcha;
            sessao.Captcha = null;
            if (esperado == null || esperado != captcha)
                return Pagina("<p class=\"mensagem\">O código da imagem não confere.</p>");

            if (renavam == null || dados[renavam] == null)
                return Pagina("<p class=\"mensagem\">RENAVAM não encontrado.</p>");

            sessao.Renavam = renavam;
            var anos = ((JObject)dados[renavam]["ipva"]).Properties().Select(ano => $"<li><a href=\"exercicio?ano={ano.Name}\">{ano.Name}</a></li>");
            return Pagina("<h1>Exercícios pendentes</h1><ul>" + string.Concat(anos) + "</ul>");
        }

        private string Exercicio(Sessao sessao, string ano)
        {
            var parcelas = sessao.Renavam == null ? null : dados[sessao.Renavam]["ipva"][ano];
            if (parcelas == null)
                return Pagina("<p class=\"mensagem\">Exercício não encontrado.</p>");

            var linhas = parcelas.Select(p => $"<tr>\n<td>{p["descricao"]}</td>\n<td>{p["vencimento"]}</td>\n<td>{p["valor"]}</td>\n</tr>\n");
            return Pagina($"<form><input type=\"hidden\" name=\"grd.anoExercicio\" value=\"{ano}\"></form>\n"
                + "<table>\n<tr><th>Parcela</th><th>Vencimento</th><th>Valor</th></tr>\n" + string.Concat(linhas) + "</table>");
        }

        /// <summary>
        /// The public-debt answer: the not-inscribed message, or one row per entry in the service's
        /// column layout ("q" and a nine-digit column id between columns).
        /// </summary>
        private string DividaAtiva(string renavam)
        {
            var inscricoes = (JArray)dados[renavam ?? ""]?["dividaAtiva"];
            if (inscricoes == null || inscricoes.Count == 0)
                return "RENAVAM não inscrito na Dívida Ativa";

            var texto = new StringBuilder();
            var coluna = 100000000;
            string q() => "q" + coluna++;
            for (var i = 0; i < inscricoes.Count; i++)
            {
                var d = inscricoes[i];
                texto.Append($"dspIts[{i}]{q()}{d["certidao"]}{q()}false{q()}{d["debitos"]}{q()}{q()}{q()}{d["honorarios"]}{q()}{d["natureza"]}{q()}{d["situacao"]}{q()}{d["total"]}c");
            }
            return texto.ToString();
        }

        private static string Pagina(string conteudo) => "<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"></head>\n<body>\n" + conteudo + "\n</body>\n</html>\n";

        private static byte[] Texto(HttpListenerResponse resposta, string texto)
        {
            resposta.ContentType = "text/html; charset=utf-8";
            return Encoding.UTF8.GetBytes(texto);
        }

        /// <summary>
        /// Draws the digits black on white in a 24-bit BMP, each from a 3x5 pattern scaled up.
        /// </summary>
        private static byte[] Bitmap(string texto)
        {
            const int escala = 6, margem = 6;
            var largura = margem * 2 + texto.Length * 4 * escala;
            var altura = margem * 2 + 5 * escala;
            var linha = (largura * 3 + 3) / 4 * 4;
            var bmp = new byte[54 + linha * altura];
            void Escreve(int pos, int valor) => BitConverter.GetBytes(valor).CopyTo(bmp, pos);
            bmp[0] = (byte)'B';
            bmp[1] = (byte)'M';
            Escreve(2, bmp.Length);
            Escreve(10, 54);
            Escreve(14, 40);
            Escreve(18, largura);
            Escreve(22, altura);
            bmp[26] = 1;
            bmp[28] = 24;
            for (var y = 0; y < altura; y++)
            {
                for (var x = 0; x < largura; x++)
                {
                    int cx = (x - margem) / escala, cy = (y - margem) / escala;
                    var tinta = x >= margem && y >= margem && cy < 5 && cx / 4 < texto.Length && cx % 4 < 3
                        && Digitos[texto[cx / 4] - '0'][cy * 3 + cx % 4] == '1';
                    var pos = 54 + (altura - 1 - y) * linha + x * 3;
                    bmp[pos] = bmp[pos + 1] = bmp[pos + 2] = tinta ? (byte)0 : (byte)255;
                }
            }
            return bmp;
        }

        private class Sessao
        {
            public string Captcha { get; set; }
            public string Renavam { get; set; }
        }
    }
}
