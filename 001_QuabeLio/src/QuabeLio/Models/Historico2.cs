/*
 * Plain holder of four string fields; Data is kept as unparsed text.
 */
namespace QuabeLio.Models
{
    public class Historico2
    {
        public string OS { get; set; }
        public string Origem { get; set; }
        public string Destino { get; set; }

        public string Data { get; set; }
    }
}
