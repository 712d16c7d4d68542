/*
 * Static fields that any code can read and overwrite; LocationService reads url, Sessao, Empresa
 * and Utilizador from here for each send, and writes LatUser and LongUser on each fix.
 */
namespace QuabeLio
{
    // Valores partilhados por todas as páginas da aplicação
    public static class Global
    {
        public static string action;
        public static string Teste;
        public static string Versao;
        public static string url;
        public static string Sessao;
        public static string Empresa;
        public static string Contribuinte;
        public static string Utilizador;
        public static string Accao;
        public static string Movel;
        public static string Urgencia;
        public static string ChaveFrete;
        public static string TipoCombustivel;
        public static int Codigo;
        public static int Agenda;
        public static byte[] bytes;
        public static byte[] ImagemComprensada;
        /// <summary>
        /// Both stay 0 until a fix has been stored.
        /// </summary>
        public static double LatUser;
        public static double LongUser;
    }
}
