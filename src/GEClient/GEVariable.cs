namespace dalraRa.Common.GEClient
{
    /// <summary>
    /// A variable as a variables reply of the geoenrichment service lists it (JSONGetVariables);
    /// no field of it is read yet.
    /// </summary>
    public class GEVariable
    {
    }
}
