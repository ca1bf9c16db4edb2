namespace ALVEVAN.Weather
{
    /// <summary>
    /// 单位制：Metric 为摄氏度，Imperial 为华氏度。
    /// </summary>
    public enum UnitsSystems
    {
        Metric,
        Imperial
    }
}
