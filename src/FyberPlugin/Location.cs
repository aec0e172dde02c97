/*
 * Plain holder for a longitude and latitude as double properties.
 */
namespace FyberPlugin
{
    public class Location
    {
        public double Long { get; set; }

        public double Lat { get; set; }
    }
}
