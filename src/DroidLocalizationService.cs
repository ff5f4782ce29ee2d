/*
 * Picks the culture from the device's default Java locale and leaves the matching to the shared
 * base service.
 */
using System.Globalization;
using Android.Content;
using Dordenor.Sdk.Abstractions.Data;
using Dordenor.Sdk.Abstractions.Services;
using Dordenor.Sdk.Portable.Services;
using Java.Util;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidLocalizationService : BaseLocalizationService, ILocalizationService
    {
        public DroidLocalizationService(AppSettings appSettings) 
            : base(appSettings)
        {
        }

        /// <summary>
        /// Java locale strings use underscores, so "en_US" becomes "en-US" before the base class
        /// resolves it.
        /// </summary>
        public override CultureInfo GetCurrentCultureInfo()
        {
            // Get culture name from device
            var deviceCultureName = Locale.Default.ToString().Replace("_", "-");

            // Return proper CultureInfo
            return base.GetProperCultureInfo(deviceCultureName);
        }
    }
}
