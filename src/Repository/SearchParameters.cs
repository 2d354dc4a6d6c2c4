namespace dalraRa.Common.Repository
{
    /// <summary>
    /// Narrows a portal item search; a null or empty Owner searches all owners.
    /// </summary>
    public class SearchParameters
    {
        public string Owner { get; set; }
    }
}
