using System.Threading.Tasks;

namespace dalraRa.Shared
{
    /// <summary>
    /// Checks a name the user types: Validate with what is known locally, FinalValidateAsync
    /// also asking the server.
    /// </summary>
    public interface INameValidator
    {
        ValidateResult Validate(string name);

        Task<ValidateResult> FinalValidateAsync(string name);
    }
}
