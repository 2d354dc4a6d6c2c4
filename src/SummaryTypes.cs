/*
 * Exposes the shared variable summary types under this namespace, adding no members.
 */
namespace dalraRa.Common
{
    public class SummaryTypes : dalraRa.Shared.BDSVariableSummaryTypes
    {
    }
}
