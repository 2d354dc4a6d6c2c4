using System;
using System.Text.RegularExpressions;

namespace dalraRa.Common
{
    /// <summary>
    /// String lookup in the library's resource (dalraRa.Common.res.localization), with the words
    /// "customer" and "store" replaced by the aliases the user chose (global setting
    /// "AlternativeAliasSet": "customer alias;store alias", either part may be empty).
    /// </summary>
    public static class RMW
    {
        private const string AliasSetProperty = "AlternativeAliasSet";

        /// <summary>
        /// The string of the key, with the aliases applied; the key itself when the resource has
        /// no such key. owner is the class (or an instance of it) that asks: every string of the
        /// library is in the one resource.
        /// </summary>
        public static string GetStr(string key, object owner)
        {
            return ReplaceCustAndStoreToAlias(GetStrAsIs(key, null));
        }

        /// <summary>The string of the key as the resource holds it (the key when missing).</summary>
        public static string GetStrAsIs(string key, Type owner)
        {
            return res.localization.ResourceManager.GetString(key, res.localization.Culture) ?? key;
        }

        /// <summary>
        /// Replaces the whole words "customer(s)" and "store(s)" (as the resource spells them, any
        /// case) by the chosen aliases, keeping a capital first letter or all capitals.
        /// </summary>
        public static string ReplaceCustAndStoreToAlias(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            string aliasSet = BARegistryUtilities.GetGlobalProperty(AliasSetProperty) as string;
            if (string.IsNullOrEmpty(aliasSet))
                return text;

            string[] aliases = aliasSet.Split(';');
            text = ReplaceWord(text, res.localization.IDS_CUSTOMER, aliases[0]);
            if (aliases.Length > 1)
                text = ReplaceWord(text, res.localization.IDS_STORE, aliases[1]);
            return text;
        }

        private static string ReplaceWord(string text, string word, string alias)
        {
            alias = alias.Trim();
            if (string.IsNullOrEmpty(word) || alias.Length == 0)
                return text;

            var pattern = new Regex(@"\b" + Regex.Escape(word) + @"(s?)\b", RegexOptions.IgnoreCase);
            return pattern.Replace(text, match =>
            {
                string found = match.Value;
                string replacement = alias + match.Groups[1].Value;
                if (found.Length > 1 && found.ToUpperInvariant() == found)
                    return replacement.ToUpperInvariant();
                if (char.IsUpper(found[0]))
                    return char.ToUpperInvariant(replacement[0]) + replacement.Substring(1);
                return char.ToLowerInvariant(replacement[0]) + replacement.Substring(1);
            });
        }
    }
}
