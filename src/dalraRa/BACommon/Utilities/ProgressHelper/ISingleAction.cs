namespace dalraRa.BACommon.Utilities.ProgressHelper
{
    /// <summary>
    /// An action without steps, whose progress is set as a fraction from 0 to 1.
    /// </summary>
    public interface ISingleAction : IAction
    {
        void SetProgress(double newProgress);
    }
}
