/*
 * Camera tests for work order 1002, opened from the history after logging in as 101. Each test
 * starts its own pyftpdlib server on a free port, serving a folder under pasta, and gives its
 * address to the app through QUABELIO_FTP. They check that each photo taken is uploaded compressed
 * and named after the order, that a failed upload warns and keeps the photo for a retry, and that
 * no photo means nothing is sent.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using SkiaSharp;
using Xunit;

namespace QuabeLio.Tests
{
    // A câmara de uma OS, contra o servidor FTP do Debian
    public class CameraTestes : Telefone
    {
        static readonly string[] AbrirOS1002 = Entrar101.Concat(new[] { "tap Histórico", "tap 1002", "tap OK" }).ToArray();

        readonly string ftp;
        readonly Process servidorFtp;

        public CameraTestes()
        {
            ftp = Directory.CreateDirectory(Path.Combine(pasta, "ftp")).FullName;
            int porta = PortaLivre();
            servidorFtp = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {porta} -w -d {ftp}") { RedirectStandardError = true });
            // Reading stderr asynchronously into an empty handler keeps the redirected pipe
            // drained, so the server does not stall on a full pipe.
            servidorFtp.ErrorDataReceived += (s, e) => { };
            servidorFtp.BeginErrorReadLine();
            // Polls up to 50 times at 100 ms intervals, about 5 seconds, until the port accepts a
            // connection; if it never does, the constructor goes on anyway.
            for (int i = 0; i < 50 && !Aceita(porta); i++)
            {
                Thread.Sleep(100);
            }
            Environment.SetEnvironmentVariable("QUABELIO_FTP", $"ftp://127.0.0.1:{porta}/");
        }

        static bool Aceita(int porta)
        {
            try
            {
                using (new TcpClient("127.0.0.1", porta))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public override void Dispose()
        {
            servidorFtp.Kill();
            servidorFtp.WaitForExit();
            base.Dispose();
        }

        [Fact]
        public void CadaFotoVaiComprimidaPorFtpComONomeDaOS()
        {
            string foto = Path.Combine(AppContext.BaseDirectory, "foto.jpg");
            Environment.SetEnvironmentVariable("QUABELIO_PHOTO", foto);
            // Sim to the first confirmation takes a second photo and Não ends the loop, so exactly
            // two files should reach the folder.
            string saida = Usar(AbrirOS1002.Concat(new[] { "tap Enviar", "Sim", "tap Enviar", "Não" }).ToArray());
            Assert.Contains("** Confirmação: Deseja tirar outra foto? [Sim/Não]", saida);
            Assert.DoesNotContain("(Foto)", UltimoEcra(saida));
            string[] enviadas = Directory.GetFiles(ftp);
            Assert.Equal(2, enviadas.Length);
            foreach (string enviada in enviadas)
            {
                // 36 hex digits and hyphens, the length of a GUID in its usual form, followed by
                // _1002.jpeg.
                Assert.Matches(@"^[0-9a-f-]{36}_1002\.jpeg$", Path.GetFileName(enviada));
                Assert.True(new FileInfo(enviada).Length < new FileInfo(foto).Length);
                using (SKCodec codec = SKCodec.Create(enviada))
                {
                    Assert.Equal((SKEncodedImageFormat.Jpeg, 320, 240), (codec.EncodedFormat, codec.Info.Width, codec.Info.Height));
                }
            }
        }

        [Fact]
        public void FotoQueNaoChegaAoFtpAvisaEFicaParaReenviar()
        {
            Environment.SetEnvironmentVariable("QUABELIO_PHOTO", Path.Combine(AppContext.BaseDirectory, "foto.jpg"));
            // Points the app at a free port where no server listens, so the upload fails; the
            // empty line then answers the error alert.
            Environment.SetEnvironmentVariable("QUABELIO_FTP", $"ftp://127.0.0.1:{PortaLivre()}/");
            string saida = Usar(AbrirOS1002.Concat(new[] { "tap Enviar", "" }).ToArray());
            Assert.Contains("** Erro: A foto não foi enviada. Tente de novo, por favor. [OK]", saida);
            Assert.DoesNotContain("Deseja tirar outra foto?", saida);
            Assert.Contains("<imagem stream>\n", UltimoEcra(saida));
            Assert.Contains("(Enviar)\n", UltimoEcra(saida));
        }

        [Fact]
        public void CameraCanceladaNadaEnvia()
        {
            string ecra = UltimoEcra(Usar(AbrirOS1002.Concat(new[] { "tap Enviar" }).ToArray()));
            Assert.Contains("(Enviar) desativado\n", ecra);
            Assert.Empty(Directory.GetFiles(ftp));
        }
    }
}
