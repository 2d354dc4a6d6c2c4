namespace dalraRa.Shared
{
    /// <summary>
    /// A portal group the signed-in user belongs to, as the portal's self reply lists it.
    /// </summary>
    public class PortalUserGroup
    {
        public string[] tags;
    }
}
