/*
 * Weather condition codes, numbered from 0 in the order listed.
 */
namespace MIRITIA.Components
{
    public enum WeatherType
    {
        Anvailable=0,
        Sun,
        FewClouds,
        Cloudy,
        Overcast,
        Rain,
        Thunderstorm,
        Snow,

        Fog
    };

}
