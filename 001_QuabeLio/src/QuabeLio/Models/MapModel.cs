/*
 * Holds a latitude and longitude pair as doubles, with no range checks.
 */
namespace QuabeLio.Models
{
    public class LatLong
    {
        public double Lat { get; set; }

        public double Lng { get; set; }
    }
}
