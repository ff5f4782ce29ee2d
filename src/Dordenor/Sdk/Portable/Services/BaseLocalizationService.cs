using System;
using System.Globalization;
using System.Linq;
using Dordenor.Sdk.Abstractions.Data;

namespace Dordenor.Sdk.Portable.Services
{
    public abstract class BaseLocalizationService
    {
        private readonly AppSettings appSettings;

        protected BaseLocalizationService(AppSettings appSettings)
        {
            this.appSettings = appSettings;
        }

        public abstract CultureInfo GetCurrentCultureInfo();

        /// <summary>
        /// The supported culture of the same name, else the first supported culture of the same
        /// language, else the default culture. Only names are compared, so an unknown name never
        /// throws.
        /// </summary>
        protected CultureInfo GetProperCultureInfo(string cultureName)
        {
            string language = cultureName.Split('-')[0];
            string supportedName = appSettings.SupportedCultureNames
                .FirstOrDefault(name => string.Equals(name, cultureName, StringComparison.OrdinalIgnoreCase))
                ?? appSettings.SupportedCultureNames
                .FirstOrDefault(name => string.Equals(name.Split('-')[0], language, StringComparison.OrdinalIgnoreCase));

            return new CultureInfo(supportedName ?? appSettings.DefaultCultureName);
        }
    }
}
