namespace dalraRa.BAOClient
{
    /// <summary>
    /// One field description of a feature set of an online service. The feature sets sent carry
    /// none, and no member of a read one is used.
    /// </summary>
    public class OnlineField
    {
    }
}
