/*
 * Plain data holder with parallel origin and destination groups, each with distance, place, name,
 * address and two phone fields, plus guide, quantity and request fields.
 */
namespace QuabeLio.Models
{
    public class Frete
    {
        public string Agenda { get; set; }
        public string Descricao { get; set; }
        public string Estado { get; set; }
        /// <summary>
        /// Every field is a string, distances and quantities included, so any numeric parsing falls
        /// to the reader.
        /// </summary>
        public string KM_Origem { get; set; }
        public string Origem { get; set; }
        public string Nome_Origem { get; set; }
        public string Morada_Origem { get; set; }
        public string Telefone_Origem { get; set; }
        public string Telemovel_Origem { get; set; }
        public string KM_Destino { get; set; }
        public string Destino { get; set; }
        public string Nome_Destino { get; set; }
        public string Morada_Destino { get; set; }
        public string Telefone_Destino { get; set; }
        public string Telemovel_Destino { get; set; }
        public string Guia_Transporte { get; set; }
        public string Guia_Remessa { get; set; }
        public string Quantidade { get; set; }
        public string Quantidade_Origem { get; set; }
        public string Quantidade_Destino { get; set; }

        public string Requisicao { get; set; }

    }


}
