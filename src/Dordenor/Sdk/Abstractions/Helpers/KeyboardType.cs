/*
 * Portable keyboard kinds; DroidKeyboardHelper maps each kind to Android input flags, with Default
 * mapped to plain text.
 */
namespace Dordenor.Sdk.Abstractions.Helpers
{
    public enum KeyboardType
    {
        Default,
        Text,
        Numeric,
        Email,
        Telephone,
        Url
    }
}
