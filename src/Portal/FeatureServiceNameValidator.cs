/*
 * Checks proposed feature service names before publishing. The async factory first loads the names
 * of feature services the signed-in user already owns into a case-insensitive set. Validate then
 * runs its checks locally, in order: empty, length, characters, already owned, known rejected.
 * FinalValidateAsync first asks the portal whether the name is available and remembers refused
 * names, so later Validate calls reject them without another request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using dalraRa.Common.Portal.ManagingYourOrganization;
using dalraRa.Common.res;
using dalraRa.Shared;

namespace dalraRa.Common.Portal
{
    public class FeatureServiceNameValidator : INameValidator
    {
        /// <summary>
        /// Names longer than this many characters fail Validate before any character or set check
        /// runs.
        /// </summary>
        private const int MAX_SERVICE_NAME_LENGTH = 60;

        private HashSet<string> _disabledServicesNames =
            new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        private HashSet<string> _ownServicesNames =
            new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The constructor is private, so this factory is the only way to get an instance, and its
        /// owned-name set is always filled before use.
        /// </summary>
        public static async Task<FeatureServiceNameValidator> Create()
        {
            var validator = new FeatureServiceNameValidator();
            await validator.LoadExistingServicesAsync().ConfigureAwait(false);
            return validator;
        }

        private FeatureServiceNameValidator()
        {
        }

        private async Task LoadExistingServicesAsync()
        {
            var serviceItems =
                await Connection.Search($"type:\"Feature Service\" AND owner:\"{AGOUtilities.AGOUserName}\"")
                    .ConfigureAwait(false);
            // Takes the second-to-last URL segment as the service name, e.g.
            // ".../services/Roads/FeatureServer" gives "Roads"; empty segments are dropped first.
            var serviceNames = serviceItems.Select(serviceItem =>
                    new
                    {
                        serviceItem = serviceItem,
                        urlTokens = serviceItem.url.Split(new[] {"/"}, System.StringSplitOptions.RemoveEmptyEntries)
                    })
                .Select(item => item.urlTokens[item.urlTokens.Length - 2]);
            _ownServicesNames.UnionWith(serviceNames);
        }

        public async Task<ValidateResult> FinalValidateAsync(string name)
        {
            var exists = await Portals.CheckServiceNameAsync(name).ConfigureAwait(false);
            if (!exists)
            {
                // The name stays in this set for the life of the validator, so any later Validate
                // call reports it as not allowed.
                _disabledServicesNames.Add(name);
            }

            return Validate(name);
        }

        public ValidateResult Validate(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return ValidateResult.Error(localization.IDS_FSERVICE_VALIDATE_EMPTY);
            }

            if (name.Length > MAX_SERVICE_NAME_LENGTH)
            {
                return ValidateResult.Error(localization.IDS_FSERVICE_VALIDATE_TOO_LONG);
            }

            if (name.Any(ch => !IsValidCharacter(ch)))
            {
                // Every bad character is listed in order, e.g. "my-layer 1" yields "- " for the
                // message.
                var wrongChars = name.Where(ch => !IsValidCharacter(ch));
                var msg = localization.IDS_FSERVICE_VALIDATE_INVALID_CHARS;
                return ValidateResult.Error(string.Format(msg, string.Join("", wrongChars)));
            }

            // Owned names are checked before refused names, so a name in both sets gets the
            // "already exists" message.
            if (_ownServicesNames.Contains(name))
            {
                return ValidateResult.Error(string.Format(localization.IDS_FSERVICE_VALIDATE_ALREADY_EXISTS, name));
            }

            if (_disabledServicesNames.Contains(name))
            {
                return ValidateResult.Error(string.Format(localization.IDS_FSERVICE_VALIDATE_NAME_NOT_ALLOWED, name));
            }

            return ValidateResult.Success();
        }

        /// <summary>
        /// char.IsNumber also accepts non-ASCII numeric characters, and IsLetter accepts any
        /// Unicode letter.
        /// </summary>
        public static bool IsValidCharacter(char ch)
        {
            return char.IsLetter(ch) || char.IsNumber(ch) || ch == '_';
        }
    }
}
