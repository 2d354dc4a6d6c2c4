namespace dalraRa.ReportTemplates
{
    /// <summary>
    /// A restriction of a street network (e.g. one-way streets) and whether drive times obey it.
    /// </summary>
    public class BANetworkRestriction
    {
        public BANetworkRestriction(string name, bool value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public bool Value { get; private set; }
    }
}
