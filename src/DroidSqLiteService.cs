/*
 * Builds a database path in the app's Personal folder with ".db3" appended, so "cache" becomes
 * that folder joined with "cache.db3".
 */
using System;
using System.IO;
using Dordenor.Sdk.Portable.Services;

namespace Dordenor.Sdk.Lib.Droid.Services.Implementations
{
    public class DroidSqLiteService : ISqLiteService
    {
        public string GetDbFilePath(string filename)
        {
            var docFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            return Path.Combine(docFolder, filename + ".db3");
        }
    }
}
