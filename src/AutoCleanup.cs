using System;

namespace dalraRa.Common
{
  // class for clean-up of something on using() end
  public class AutoCleanup : IDisposable
  {
    private Action _cleanupAction;

    public AutoCleanup(Action cleanupAction)
    {
      _cleanupAction = cleanupAction;
    }

    /// <summary>
    /// Dispose may run several times; the action runs on each call.
    /// </summary>
    public void Dispose()
    {
      if (_cleanupAction != null)
        _cleanupAction();
    }
  }
}
