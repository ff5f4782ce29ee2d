// Stand-in of the Android device: Android.Graphics, Android.Runtime, Android.Drm and Android.Media. Not the real bindings.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Java.Util;

namespace Android.Graphics
{
    public class Rect : Java.Lang.Object
    {
        public int Top { get; set; }
        public int Bottom { get; set; }
    }

    public class Point : Java.Lang.Object
    {
        public Point()
        {
        }

        public Point(int x, int y) => (X, Y) = (x, y);

        public int X { get; set; }
        public int Y { get; set; }
    }
}

namespace Android.Runtime
{
    /// <summary>Names the Java class that a type binds, such as "android/widget/EditText".</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) => Name = name;

        public string Name { get; }

        internal static IEnumerable<Type> LoadedTypes() => AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly =>
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
        });

        /// <summary>The loaded type bound to a Java class name given with dots or slashes, or null.</summary>
        internal static Type FindType(string javaName) =>
            LoadedTypes().FirstOrDefault(type => type.GetCustomAttribute<RegisterAttribute>(false)?.Name == javaName.Replace('.', '/'));
    }

    public static class Extensions
    {
        /// <summary>
        /// A plain C# cast, so it throws InvalidCastException unless the object already is a
        /// TResult. Xamarin's JavaCast can also wrap the object as a Java interface that its Java
        /// object implements.
        /// </summary>
        public static TResult JavaCast<TResult>(this Java.Lang.Object instance) where TResult : class => (TResult)(object)instance;
    }
}

namespace Android.Drm
{
    public class DrmManagerClient : Java.Lang.Object
    {
        public DrmManagerClient(Context context)
        {
        }

        /// <summary>Stand-in setting: the device's DRM engines.</summary>
        public static string[] Engines { get; set; } = { "OMA V1 Forward Lock" };

        /// <summary>
        /// Returns a copy of the configured Engines list instead of asking the device.
        /// </summary>
        public string[] GetAvailableDrmEngines() => (string[])Engines.Clone();
    }
}

namespace Android.Media
{
    /// <summary>Supports Widevine only, whose properties the stand-in device holds.</summary>
    public class MediaDrm : Java.Lang.Object
    {
        private const string WidevineUuid = "edef8ba9-79d6-4ace-a3c8-27dcd51d21ed";
        private static readonly ConcurrentDictionary<string, string> Properties = new ConcurrentDictionary<string, string>();

        public MediaDrm(UUID uuid)
        {
            if (uuid.ToString() != WidevineUuid)
                throw new UnsupportedSchemeException();
        }

        public string GetPropertyString(string propertyName) => Properties.GetValueOrDefault(propertyName, "");

        public void SetPropertyString(string propertyName, string value) => Properties[propertyName] = value;

        public void Release()
        {
        }
    }

    public class UnsupportedSchemeException : Java.Lang.Exception
    {
    }
}
