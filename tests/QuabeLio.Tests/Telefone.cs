/*
 * Runs the console build of the app end to end for tests. The constructor sets the app's data
 * folder, location and service address through process-wide environment variables, and starts the
 * service on a loopback port. Usar then runs the app on its own thread, feeding it scripted lines
 * through Roteiro and capturing what it writes. Ecras and UltimoEcra split that output into
 * screens. Dispose stops the service and deletes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using QuabeLio.Backend;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuabeLio.Tests
{
    // O telefone de um motorista: a app no console, como o anfitrião a arranca, ligada ao serviço
    // SOAP de substituição numa porta livre; cada teste tem a sua pasta de dados da app.
    public class Telefone : IDisposable
    {
        public static readonly string[] Entrar101 = { "tap Sim", "type ID 101", "type PIN 1234", "tap Entrar" };

        protected readonly string pasta = Directory.CreateTempSubdirectory("quabelio").FullName;
        readonly StringWriter diario = new StringWriter();
        readonly Servico servico;

        public Telefone()
        {
            // Keeps the app's stored data inside this instance's temporary folder, which Dispose
            // deletes.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(pasta, "app"));
            Environment.SetEnvironmentVariable("QUABELIO_LOCATION", "38.7223,-9.1393");
            // Setting the variable to null removes it, so a value left by an earlier test does not
            // carry over.
            Environment.SetEnvironmentVariable("QUABELIO_PHOTO", null);
            int porta = PortaLivre();
            servico = new Servico(Path.Combine(AppContext.BaseDirectory, "dados.xml"), diario);
            servico.Iniciar($"http://127.0.0.1:{porta}/");
            Environment.SetEnvironmentVariable("QUABELIO_URL", $"http://127.0.0.1:{porta}/service.asmx");
        }

        public string Diario => diario.ToString();

        public static int PortaLivre()
        {
            // Port 0 lets the operating system choose a free port; the listener is stopped so the
            // service can bind that port.
            var escuta = new TcpListener(IPAddress.Loopback, 0);
            escuta.Start();
            int porta = ((IPEndPoint)escuta.LocalEndpoint).Port;
            escuta.Stop();
            return porta;
        }

        // Arranca a app, escreve-lhe estas linhas como o utilizador e devolve tudo o que ela mostrou.
        // "#espera N" deixa passar N segundos antes da linha seguinte; "#central parada" desliga o serviço SOAP.
        public string Usar(params string[] linhas)
        {
            var ecra = new StringWriter();
            Exception erro = null;
            var laco = new Thread(() =>
            {
                try
                {
                    // CurrentCulture is per thread, so it is set inside the app's own thread.
                    CultureInfo.CurrentCulture = new CultureInfo("pt-PT");
                    Forms.Init();
                    Forms.LoadApplication(new App(), new Roteiro(linhas, servico), ecra);
                }
                catch (Exception e)
                {
                    erro = e;
                }
            });
            laco.Start();
            // The 60-second limit makes a hung app fail the test and print its screen instead of
            // blocking the run.
            Assert.True(laco.Join(TimeSpan.FromSeconds(60)), "a app não terminou:\n" + ecra);
            Assert.True(erro == null, erro + "\n" + ecra);
            return ecra.ToString();
        }

        public static string UltimoEcra(string saida)
        {
            // If the output contains no "\n== ", LastIndexOf returns -1 and Substring throws.
            return saida.Substring(saida.LastIndexOf("\n== ", StringComparison.Ordinal));
        }

        // Um ecrã por comando, pela ordem em que a app os mostrou
        public static string[] Ecras(string saida)
        {
            // For "\n== A\n\n== B\n", the added newline yields an empty first piece that Skip(1)
            // drops. The result is "== A\n" and "== B\n".
            return ("\n" + saida).Split("\n\n").Skip(1).Select(e => e + "\n").ToArray();
        }

        public virtual void Dispose()
        {
            servico.Parar();
            Directory.Delete(pasta, true);
        }

        sealed class Roteiro : TextReader
        {
            readonly Queue<string> linhas;
            readonly Servico servico;

            public Roteiro(IEnumerable<string> linhas, Servico servico)
            {
                this.linhas = new Queue<string>(linhas);
                this.servico = servico;
            }

            public override string ReadLine()
            {
                // Directive lines are handled here and never reach the app.
                while (linhas.Count > 0 && linhas.Peek().StartsWith("#"))
                {
                    string linha = linhas.Dequeue();
                    if (linha == "#central parada")
                    {
                        servico.Parar();
                    }
                    else
                    {
                        // Substring(8) skips "#espera ", so "#espera 3" waits 3 seconds; a
                        // non-numeric rest throws FormatException.
                        Thread.Sleep(TimeSpan.FromSeconds(int.Parse(linha.Substring(8))));
                    }
                }
                // Returning null tells the app that input has ended.
                return linhas.Count > 0 ? linhas.Dequeue() : null;
            }
        }
    }
}
