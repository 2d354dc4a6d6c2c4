using System;

namespace dalraRa.Common.BAOnlineTools.DesireLines
{
  #if DESKTOP

  public class ODMOnlineUserInfoException : BAUserInfoException
  {
    public ODMOnlineUserInfoException(string message, Exception innerException = null) : base(message, innerException)
    {}
  }

  #endif
}
