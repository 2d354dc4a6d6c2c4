namespace dalraRa.BACommon.Utilities.ProgressHelper
{
    /// <summary>
    /// One part of a job tracked by ProgressHandler: it is started, reports its progress and is
    /// finished, once each.
    /// </summary>
    public interface IAction
    {
        event ActionStarted Started;
        event ActionProgressChanged ProgressChanged;

        void Start();

        void Finish();
    }
}
