/*
 * Plain data holder with four decimal values and an integer user field.
 */
namespace QuabeLio.Models
{
    public class CombustivelModel
    {
       public decimal KM { get; set; }
       public decimal X { get; set; }
       public decimal Y { get; set; }
       public decimal Quantidade { get; set; }
       public int User { get; set; }
    }
}
