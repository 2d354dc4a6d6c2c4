namespace dalraRa.Common
{
    /// <summary>
    /// Operator that joins the filter conditions of a summarization query.
    /// </summary>
    public enum SQLBooleanOperator
    {
        AND,
        OR,
    }
}
