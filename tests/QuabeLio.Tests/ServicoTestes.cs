/*
 * Service tests: each one logs in, drives one page with console commands, and checks three things.
 * These are the printed screens, the alerts (answered with empty lines) and Diario, where each
 * call the service receives appears as its action, such as Trans.Begin, followed by its fields.
 * Clearing QUABELIO_LOCATION leaves the app without a position. The last theory routes the app
 * through a local HTTP proxy that delays one action, to show that the timer keeps running while
 * the app waits.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using QuabeLio.Models;
using SQLite;
using Xunit;

namespace QuabeLio.Tests
{
    // Cada página que fala com a central, contra o serviço SOAP de substituição
    public class ServicoTestes : Telefone
    {
        /// <summary>
        /// User 102 is the one with no pending freight in
        /// ProximoSemFretePendenteAvisaEVoltaAPrincipal.
        /// </summary>
        static readonly string[] Entrar102 = { "tap Sim", "type ID 102", "type PIN 4321", "tap Entrar" };
        /// <summary>
        /// Sim on água, gasóleo and pneu and Não on bateria, which the requests show as Agua=1
        /// Gasoleo=1 Bateria=0 Pneu=1.
        /// </summary>
        static readonly string[] TudoBemMenosBateria = { "check aguaSimEntry", "check gasoleoSimEntry", "check bateriaNaoEntry", "check pneuSimEntry" };

        string Depois(params string[] linhas)
        {
            return Usar(Entrar101.Concat(linhas).ToArray());
        }

        [Fact]
        public void EntrarAbrePrincipalEOLoginSeguinteVemPreenchido()
        {
            Assert.StartsWith("\n== Principal", UltimoEcra(Usar(Entrar101)));
            Assert.Equal(("1", "501234567", "101"), (Global.Empresa, Global.Contribuinte, Global.Utilizador));
            Assert.Contains("[serviço] Access Utilizador=101", Diario);
            string seguinte = Usar();
            Assert.Contains("[entryUtilizador] ID: 101\n", seguinte);
            // Four asterisks are how the console shows a four-character password entry, so the PIN
            // was remembered as well as the ID.
            Assert.Contains("[entrySenha] PIN: ****\n", seguinte);
            using (var bd = new SQLiteConnection(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UserDatabase_v2.db3")))
            {
                Assert.Equal(("101", ""), bd.Table<LoginModel>().Select(u => (u.UserName, u.SenhaAntiga)).Single());
            }
        }

        [Fact]
        public void EntrarComPinErradoAvisa()
        {
            string saida = Usar("tap Sim", "type ID 101", "type PIN 9999", "tap Entrar", "");
            Assert.Contains("** Erro Login: Usuário ou senha errados [OK]", saida);
            Assert.StartsWith("\n== Login", UltimoEcra(saida));
        }

        [Fact]
        public void APosicaoVaiLogoAposOLoginEDepoisNoTemporizador()
        {
            Depois("#espera 11");
            // Two Location calls with the same position: the test name places one right after
            // login and one from the timer.
            Assert.Equal(2, Regex.Matches(Diario, @"Trans\.Location .*User=101 X=38\.7223 Y=-9\.1393").Count);
            Assert.Equal((38.7223, -9.1393), (Global.LatUser, Global.LongUser));
        }

        [Fact]
        public void InicioEnviaOComecoDoDia()
        {
            string saida = Depois(new[] { "tap Início", "type Movel 7", "type Km 1200" }.Concat(TudoBemMenosBateria).Concat(new[] { "type Observações pneu novo", "tap OK", "" }).ToArray());
            // The Movel, Km, checks and Observações typed above appear in order in the Begin
            // request, with Reboque left empty and Accao=I.
            Assert.Matches(@"Trans\.Begin .*KM=1200 X=38\.7223 Y=-9\.1393 Movel=7 Reboque= Agua=1 Gasoleo=1 Bateria=0 Pneu=1 Observacoes=pneu novo User=101 Accao=I", Diario);
            Assert.Contains("** Aviso: Dados registrados com sucesso [OK]", saida);
            Assert.StartsWith("\n== Principal", UltimoEcra(saida));
        }

        [Fact]
        public void InicioComUmaVerificacaoSemSimNemNaoAvisaENadaEnvia()
        {
            string saida = Depois("tap Início", "type Movel 7", "type Km 1200", "check aguaSimEntry", "check aguaNaoEntry", "check gasoleoSimEntry", "check bateriaSimEntry", "tap OK", "");
            Assert.Contains("** Aviso: Selecione Sim ou Não para todas as opções (Água, Gasóleo, Bateria e Pneu) [OK]", saida);
            // Checking aguaNaoEntry after aguaSimEntry clears the Sim box, so that pair holds only
            // Não; pneu is left with neither, which triggers the warning.
            Assert.Contains("[ ] aguaSimEntry\n", UltimoEcra(saida));
            Assert.Contains("[x] aguaNaoEntry\n", UltimoEcra(saida));
            Assert.DoesNotContain("Trans.Begin", Diario);
        }

        [Fact]
        public void FimEnviaOFimDoDia()
        {
            string saida = Depois(new[] { "tap Fim", "type Km 1500" }.Concat(TudoBemMenosBateria).Concat(new[] { "tap OK", "", "" }).ToArray());
            Assert.Matches(@"Trans\.End .*KM=1500 X=38\.7223 Y=-9\.1393 Agua=1 Bateria=0 Gasoleo=1 Pneu=1 Observacoes= Quantidade=0 User=101", Diario);
            Assert.StartsWith("\n== Principal", UltimoEcra(saida));
        }

        [Fact]
        public void FimSemKmAvisaENadaEnvia()
        {
            string saida = Depois(new[] { "tap Fim" }.Concat(TudoBemMenosBateria).Concat(new[] { "tap OK", "" }).ToArray());
            Assert.Contains("** Aviso: Preencha todos os campos e selecione Sim ou Não para todas as opções. [OK]", saida);
            Assert.DoesNotContain("Trans.End", Diario);
        }

        [Fact]
        public void CombustivelEnviaOAbastecimentoComLitrosDecimais()
        {
            // Número de documento is a placeholder with spaces; Find matches it whole and leaves
            // 55 as the typed text. The request carries 12,5 as Quantidade=12.5, Gasóleo as
            // TipoCombustivel=G, the full-tank box as Cheio=1 and the document number in
            // Observacoes.
            string saida = Depois("tap Combustível", "pick picker Gasóleo", "type Km 1600", "type Litros 12,5", "check depositoSimEntry", "type Número de documento 55", "tap OK", "");
            Assert.Matches(@"Trans\.Gas .*KM=1600 X=38\.7223 Y=-9\.1393 Quantidade=12\.5 Accao=C User=101 TipoCombustivel=G Cheio=1 Observacoes=55", Diario);
            Assert.StartsWith("\n== Principal", UltimoEcra(saida));
        }

        [Fact]
        public void SemLocalizacaoInicioFimECombustivelAvisamENadaEnviam()
        {
            Environment.SetEnvironmentVariable("QUABELIO_LOCATION", null);
            // Each of the three pages gets its own location warning, answered by the empty line,
            // and Voltar leaves each page before the next one is opened.
            string saida = Depois(new[] { "tap Início", "type Movel 7", "type Km 1200" }.Concat(TudoBemMenosBateria).Concat(new[] { "tap OK", "", "tap Voltar", "tap Fim", "type Km 1500" })
                .Concat(TudoBemMenosBateria).Concat(new[] { "tap OK", "", "tap Voltar", "tap Combustível", "type Km 1600", "type Litros 40", "check depositoSimEntry", "tap OK", "" }).ToArray());
            Assert.Equal(3, Regex.Matches(saida, @"\*\* Aviso: Não foi possível obter a localização\. Ative a localização e tente de novo\. \[OK\]").Count);
            Assert.StartsWith("\n== Combustivel", UltimoEcra(saida));
            // There is no Location call either, so without a position the app skips even the one
            // after login.
            Assert.DoesNotMatch("Trans\\.(Location|Begin|End|Gas)", Diario);
        }

        [Fact]
        public void CombustivelSemCentralAvisaQueNaoGuardouEFicaNaPagina()
        {
            string saida = Depois("tap Combustível", "type Km 1600", "type Litros 40", "check depositoSimEntry", "#central parada", "tap OK", "");
            Assert.Contains("** Erro: Não guardado. Tente de novo, por favor. Caso continue, fale com a central. [OK]", saida);
            Assert.DoesNotContain("Registrado com sucesso", saida);
            Assert.StartsWith("\n== Combustivel", UltimoEcra(saida));
        }

        [Fact]
        public void CombustivelRecusaLitrosQueNaoSaoNumeroComDuasCasas()
        {
            // One screen follows each type line; the last three all still show 12,5, so 12,555
            // (three decimals) and abc leave the entry unchanged.
            string[] ecras = Ecras(Depois("tap Combustível", "type Litros 12,5", "type Litros 12,555", "type Litros abc"));
            Assert.All(ecras.Skip(ecras.Length - 3), e => Assert.Contains("[litrosEntry] Litros: 12,5\n", e));
        }

        [Fact]
        public void CombustivelSemDepositoCheioAvisaENadaEnvia()
        {
            string saida = Depois("tap Combustível", "type Km 1600", "type Litros 40", "tap OK", "");
            Assert.Contains("** Erro: Por favor, selecione se o depósito está cheio ou não. [OK]", saida);
            Assert.DoesNotContain("Trans.Gas", Diario);
        }

        [Fact]
        public void MensagemEnviaOCodigoDaUrgencia()
        {
            string saida = Depois("tap Mensagem", "pick pickerurgencia Muito urgente", "pick pickermensagem Fui parado pelo guarda.", "tap Salvar", "");
            Assert.Contains("Trans.Message Empresa=1 Codigo=6 Motorista=101 Urgencia=Muito urgente Descricao=Fui parado pelo guarda.", Diario);
            Assert.StartsWith("\n== Principal", UltimoEcra(saida));
        }

        [Fact]
        public void HistoricoListaOsFretesFeitosFiltraEAbreACameraDaOS()
        {
            // The screens come in order: the full list after tap Histórico, then the list filtered
            // by porto, which drops row 1002 (Setúbal to Braga), then the camera of 1001. Each row
            // is a cell's labels joined by " | ".
            string[] ecras = Ecras(Depois("tap Histórico", "type pesquisa porto", "tap 1001"));
            Assert.Contains("1001 | Lisboa | Porto | 2026-11-03\n", ecras[ecras.Length - 3]);
            Assert.Contains("1002 | Setúbal | Braga | 2026-11-10\n", ecras[ecras.Length - 3]);
            Assert.DoesNotContain("1002", ecras[ecras.Length - 2]);
            Assert.Contains("== Camera\n", ecras[ecras.Length - 1]);
            Assert.Contains("OS 1001\n", ecras[ecras.Length - 1]);
        }

        [Fact]
        public void ProximoMostraOPrimeiroFretePendente()
        {
            string ecra = UltimoEcra(Depois("tap Próximo"));
            Assert.Contains("OS 1003\n", ecra);
            Assert.Contains("Cimentos do Lis - Cimento em sacos\n", ecra);
            Assert.Contains("Obras Algarve\n", ecra);
            Assert.Contains("Trans.GetNextFreight Empresa=1 Motorista=101", Diario);
        }

        [Fact]
        public void ProximoSemFretePendenteAvisaEVoltaAPrincipal()
        {
            string saida = Usar(Entrar102.Concat(new[] { "tap Próximo", "" }).ToArray());
            Assert.Contains("** Aviso: Não foi possível localizar um frete [Ok]", saida);
            Assert.StartsWith("\n== Principal", UltimoEcra(saida));
        }

        [Theory]
        [InlineData("Próximo", "GetNextFreight", "OS 1003\n")]
        [InlineData("Histórico", "GetHistory", "1001 | Lisboa | Porto | 2026-11-03\n")]
        public void ProximoEHistoricoComARedeLentaNaoPrendemAAppEnquantoEsperamPelaCentral(string pagina, string acao, string esperado)
        {
            // Uma rede lenta entre o telefone e a central: o pedido da página leva 12 segundos a chegar
            string central = Environment.GetEnvironmentVariable("QUABELIO_URL");
            // A local HTTP listener on a free port becomes the app's service URL and forwards each
            // request to the previous URL.
            int porta = PortaLivre();
            var rede = new HttpListener();
            rede.Prefixes.Add($"http://127.0.0.1:{porta}/");
            rede.Start();
            Environment.SetEnvironmentVariable("QUABELIO_URL", $"http://127.0.0.1:{porta}/service.asmx");
            var cliente = new HttpClient();
            Task.Run(async () =>
            {
                while (rede.IsListening)
                {
                    HttpListenerContext pedido = await rede.GetContextAsync();
                    // Each request is answered in its own task, so the delayed one does not hold
                    // up the timer's Location request that comes after it.
                    _ = Task.Run(async () =>
                    {
                        string corpo = new StreamReader(pedido.Request.InputStream).ReadToEnd();
                        // Only the page's own action is held for 12 seconds, and forwarding
                        // happens after the delay, so the service logs it after the timer's
                        // Location at 10 seconds.
                        await Task.Delay(corpo.Contains("Trans." + acao) ? 12000 : 0);
                        HttpResponseMessage resposta = await cliente.PostAsync(central, new StringContent(corpo, Encoding.UTF8, "text/xml"));
                        pedido.Response.StatusCode = (int)resposta.StatusCode;
                        pedido.Response.OutputStream.Write(await resposta.Content.ReadAsByteArrayAsync());
                        pedido.Response.Close();
                    });
                }
            });

            // The screen after the tap is expected to already hold the delayed answer, so the run
            // lasted past the 12-second hold.
            string ecra = UltimoEcra(Depois("tap " + pagina));
            rede.Close();
            Assert.Contains(esperado, ecra);
            // A posição do temporizador (aos 10 segundos) vai enquanto a resposta ainda não chegou
            Assert.Equal(new[] { "Location", "Location", acao }, Regex.Matches(Diario, @"Trans\.(\w+)").Select(m => m.Groups[1].Value));
        }
    }
}
