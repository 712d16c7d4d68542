/*
 * Plain holder of three integers, with no validation or behaviour.
 */
namespace QuabeLio.Models
{
    public class InicioModel
    {
        public int Movel { get; set; }
        public int KM { get; set; }

        public int Reboque { get; set; }


    }
}
