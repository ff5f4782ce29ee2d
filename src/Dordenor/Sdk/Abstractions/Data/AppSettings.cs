namespace Dordenor.Sdk.Abstractions.Data
{
    public class AppSettings
    {
        /// <summary>
        /// Culture names such as "en-US" that the app is translated into.
        /// </summary>
        public string[] SupportedCultureNames { get; set; }

        public string DefaultCultureName { get; set; }
    }
}
