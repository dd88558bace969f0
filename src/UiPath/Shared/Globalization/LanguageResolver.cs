/*
 * Chooses the UI language for the process and installs it as the UI culture, while formatting is
 * fixed to the invariant culture. The preferred language comes from a supplied source, by default
 * the UIPATH_LANGUAGE variable at user scope and then at machine scope. That value is kept only if
 * it names a culture for which this assembly has a satellite assembly. Otherwise the current
 * thread's UI language is tried the same way, and English is the final fallback.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace UiPath.Shared.Globalization
{
    internal class LanguageResolver
    {
        private const string UiPathLanguageEnvironmentVariable = "UIPATH_LANGUAGE";
        private static readonly CultureInfo s_defaultLanguage = CultureInfo.GetCultureInfo("en");

        private readonly Func<string?> _getEnvironmentLanguage;

        /// <summary>
        /// Reads the environment variable; the other constructor lets a different source be
        /// injected.
        /// </summary>
        public LanguageResolver() : this(GetEnvironmentLanguage)
        {
        }

        public LanguageResolver(Func<string?> getEnvironmentLanguage)
        {
            _getEnvironmentLanguage = getEnvironmentLanguage;
        }

        public bool ApplyLanguage()
        {
            var preferredLanguage = GetPreferredLanguage();
            return ApplyLanguage(preferredLanguage);
        }

        public bool ApplyLanguage(CultureInfo language)
        {
            try
            {
                var invariantCulture = CultureInfo.InvariantCulture;
                // Both the current-thread and default-thread settings are set, so the current
                // thread and threads created later agree.
                CultureInfo.CurrentCulture = invariantCulture;
                CultureInfo.CurrentUICulture = language;
                CultureInfo.DefaultThreadCurrentCulture = invariantCulture;
                CultureInfo.DefaultThreadCurrentUICulture = language;

                return true;
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }

            return false;
        }

        private CultureInfo GetPreferredLanguage()
        {
            string? lang = null;
            try
            {
                // A throwing source is traced and then treated like an unset value.
                lang = _getEnvironmentLanguage();
            }
            catch (Exception e)
            {
                Trace.TraceError(e.ToString());
            }

            var assembly = typeof(LanguageResolver).Assembly;
            var preferred = Resolve(assembly, lang);
            if (preferred != null)
                return preferred;

            Trace.TraceError($"Found an unsupported language in {UiPathLanguageEnvironmentVariable} : {lang}.");
            // Falls back to the language part of the current UI culture, e.g. fr-FR gives fr.
            lang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

            var resolved = Resolve(assembly, lang);
            return resolved ?? s_defaultLanguage;
        }

        private static string? GetEnvironmentLanguage()
        {
            return
                Environment.GetEnvironmentVariable(UiPathLanguageEnvironmentVariable, EnvironmentVariableTarget.User) ??
                Environment.GetEnvironmentVariable(UiPathLanguageEnvironmentVariable, EnvironmentVariableTarget.Machine);
        }

        private static CultureInfo? Resolve(Assembly asm, string? lang)
        {
            if (lang == null)
                return null;

            try
            {
                var candidate = CultureInfo.GetCultureInfo(lang);
                // An unknown culture name makes GetCultureInfo throw, and a missing satellite
                // assembly makes GetSatelliteAssembly throw; both land in the catch and yield
                // null.
                return asm.GetSatelliteAssembly(candidate) == null ? null : candidate;
            }
            catch
            {
                return null;
            }
        }
    }
}
