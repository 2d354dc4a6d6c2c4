/*
 * Exceptions that carry a geoprocessing message ID and can post themselves into an IGPMessages
 * list. If a BAUserInfoException sits below a chain of plain BAExceptions, each outer one counts
 * as user info. That status controls which message GetUserInfoMessage returns and whether
 * AddToMessages recurses. AddToMessages posts the inner message before its own.
 */
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common
{
  public class BAException : COMException
  {
    private const int DefaultErrorId = GPMessageIDs.GPM_UNKNOWN_ERROR;

    /// <summary>
    /// Stays at the unknown-error ID unless the protected constructor supplies another.
    /// </summary>
    private int m_id = DefaultErrorId;

    public BAException(string message) : base(message)
    {}

    public BAException(string message, Exception inner) : base(message, inner)
    {}

    protected BAException(string message, Exception inner, int id) : base(message, inner)
    {
      m_id = id;
    }

    /// <summary>
    /// In a user-info chain, this descends through BAException inners until a BAUserInfoException
    /// returns its own Message. Any other inner type ends the descent with this exception's
    /// Message.
    /// </summary>
    public virtual string GetUserInfoMessage()
    {
      if (!IsUserInfo())
        return Message;

      Exception inner = InnerException;
      if (inner == null)
        return Message;

      var baInner = inner as BAException;
      if (baInner != null)
        return baInner.GetUserInfoMessage();

      return Message;
    }

    public void AddToMessages(IGPMessages messages)
    {
      var inner = InnerException as BAException;
      // Inners are posted only by non-user-info exceptions and only when the inner ID isn't the
      // default. For example, a wrapper around BAException(id 5) posts the inner's text first and
      // then its own.
      if (inner != null && !IsUserInfo() && inner.ID != DefaultErrorId)
        inner.AddToMessages(messages);

      esriGPMessageType messageType;
      if (IsWarning())
        messageType = esriGPMessageType.esriGPMessageTypeWarning;
      else
        messageType = esriGPMessageType.esriGPMessageTypeError;

      string text = MsgUtilities.GetErrorMessage(this, !IsUserInfo());
      GPFunctionUtilities.MessageManager.AddMessageText(messageType, m_id, text, messages);
    }

    protected virtual bool IsWarning()
    {
      return false;
    }

    /// <summary>
    /// The walk goes through inner exceptions only while they are BAException, so a plain exception
    /// in between stops it with false.
    /// </summary>
    protected virtual bool IsUserInfo()
    {
      var inner = InnerException as BAException;
      if (inner == null)
        return false;
      return inner.IsUserInfo();
    }

    public int ID
    {
      get { return m_id; }
    }
  }

  public class BAUserInfoException : BAException
  {
    public BAUserInfoException(string message) : base(message)
    {}

    public BAUserInfoException(string message, Exception inner) : base(message, inner)
    {}

    public BAUserInfoException(string message, Exception inner, int id) : base(message, inner, id)
    {}

    protected override bool IsUserInfo()
    {
      return true;
    }

    public override string GetUserInfoMessage()
    {
      return Message;
    }

    /// <summary>
    /// The search starts at the inner exception, so e itself is never returned even when it is a
    /// BAUserInfoException; e must not be null.
    /// </summary>
    public static BAUserInfoException GetFromException(Exception e)
    {
      for (e = e.InnerException; e != null; e = e.InnerException)
      {
        if (e is BAUserInfoException)
          return (BAUserInfoException)e;
      }
      return null;
    }
  }
}
