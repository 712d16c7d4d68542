// Stand-in for the office's SOAP web service: Backend PREFIX (its data file dados.xml beside it), e.g. http://127.0.0.1:8085/
using System;
using System.IO;
using System.Threading;

namespace QuabeLio.Backend
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            new Servico(Path.Combine(AppContext.BaseDirectory, "dados.xml"), Console.Out).Iniciar(args[0]);
            Console.WriteLine("Serviço SOAP em " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
