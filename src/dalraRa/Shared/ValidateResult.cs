namespace dalraRa.Shared
{
    /// <summary>
    /// Outcome of a name check: valid, or not with the message to show.
    /// </summary>
    public class ValidateResult
    {
        private ValidateResult(bool isValid, string message)
        {
            IsValid = isValid;
            Message = message;
        }

        public bool IsValid { get; private set; }

        public string Message { get; private set; }

        public static ValidateResult Success()
        {
            return new ValidateResult(true, null);
        }

        public static ValidateResult Error(string message)
        {
            return new ValidateResult(false, message);
        }
    }
}
