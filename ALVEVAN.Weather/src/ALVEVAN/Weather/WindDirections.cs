namespace ALVEVAN.Weather
{
    /// <summary>
    /// The compass names the service's wind text ends with, as in "12 mph NW".
    /// </summary>
    public enum WindDirections
    {
        N, NNE, NE, ENE, E, ESE, SE, SSE, S, SSW, SW, WSW, W, WNW, NW, NNW
    }
}
