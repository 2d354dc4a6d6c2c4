namespace dalraRa.BACommon.Geocoding.Locators
{
    /// <summary>
    /// How distances of a locator report are measured; enumDistanceTime means drive time.
    /// </summary>
    public enum DistanceCalcType
    {
        enumDistanceTime,
    }
}
