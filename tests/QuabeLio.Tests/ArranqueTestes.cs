/*
 * Start-up tests: each Usar call launches the app with the given console commands and returns its
 * printed screens. They check the terms page on first launch, login after accepting, the
 * empty-field warning, and the trip from the main page to each page and back.
 */
using System.Linq;
using Xunit;

namespace QuabeLio.Tests
{
    public class ArranqueTestes : Telefone
    {
        [Fact]
        public void AceitarOsTermosAbreOLoginEFicaLembradoNoArranqueSeguinte()
        {
            Assert.StartsWith("\n== Uso_de_Localizacao", Usar());
            Assert.StartsWith("\n== Login", UltimoEcra(Usar("tap Sim")));
            Assert.StartsWith("\n== Login", Usar());
        }

        [Fact]
        public void EntrarComCamposVaziosAvisaENadaEnvia()
        {
            // The last, empty line answers the error alert, whose only button is OK.
            string saida = Usar("tap Sim", "type ID 101", "tap Entrar", "");
            Assert.Contains("** Erro: Usuário ou senha não podem estar vazios [OK]", saida);
            Assert.DoesNotContain("Access", Diario);
        }

        [Fact]
        public void PrincipalAbreCadaPaginaEACadaUmaVolta()
        {
            string[] botoes = { "Início", "Fim", "Combustível", "Mensagem", "Histórico", "Próximo" };
            string[] ecras = Ecras(Usar(Entrar101.Concat(botoes.SelectMany(b => new[] { "tap " + b, "tap Voltar" })).ToArray()));
            string[] paginas = { "Inicio: Transportes Fendenor", "Fim", "Combustivel", "Mensagem", "Historico", "Proximo" };
            for (int i = 0; i < paginas.Length; i++)
            {
                // The last twelve screens are the six page-and-back pairs: for i = 0,
                // ecras[len-12] is Inicio and ecras[len-11] is Principal.
                Assert.StartsWith("== " + paginas[i] + "\n", ecras[ecras.Length - 12 + 2 * i]);
                Assert.StartsWith("== Principal\n", ecras[ecras.Length - 11 + 2 * i]);
            }
        }
    }
}
