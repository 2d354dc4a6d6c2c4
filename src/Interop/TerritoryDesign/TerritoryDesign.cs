namespace Interop.TerritoryDesign
{
    /// <summary>
    /// The territory-design extension of a layer.
    /// </summary>
    public interface ITDLayer
    {
    }
}
