namespace dalraRa.Shared
{
    /// <summary>
    /// The portal's reply about the signed-in user (community/self).
    /// </summary>
    public class PortalUserInfo
    {
        public PortalUserGroup[] groups;
    }
}
