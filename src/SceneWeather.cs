/*
 * Weather kinds a scene can take, numbered explicitly from zero.
 */
namespace ZalveTix
{
    public enum SceneWeather
    {
        Sunny = 0,
        Cloudy = 1,
        Rain = 2,
        Storm = 3,
        Fog = 4,
        Snow = 5,
    }
}
