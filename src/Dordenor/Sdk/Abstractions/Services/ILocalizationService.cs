/*
 * Returns the CultureInfo the app currently uses.
 */
using System.Globalization;

namespace Dordenor.Sdk.Abstractions.Services
{
    public interface ILocalizationService
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
