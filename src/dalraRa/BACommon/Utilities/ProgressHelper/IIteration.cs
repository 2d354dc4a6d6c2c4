namespace dalraRa.BACommon.Utilities.ProgressHelper
{
    /// <summary>
    /// An action made of a known number of equal steps.
    /// </summary>
    public interface IIteration : IAction
    {
        void DoStep();
    }
}
