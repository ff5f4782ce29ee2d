/*
 * Asks a vendor-specific notch utility, loaded by class name through the context's class loader
 * and called by reflection, whether the screen has a notch and how large it is. On devices without
 * that class, or on any Java or .NET exception, both methods quietly fall back to default results.
 */
using System;
using Android.Content;

namespace Dordenor.Sdk.Lib.Droid.Utils
{
    public class NotchUtil
    {
        public static bool HasNotchInScreen(Context context)
        {
            bool ret = false;
            try
            {
                var cls = context.ClassLoader.LoadClass("com.huawei.android.util.HwNotchSizeUtil");
                var method = cls.GetMethod("hasNotchInScreen");
                //反射执行hasNotchInScreen方法
                ret = (bool)method.Invoke(cls);
            }
            catch (Java.Lang.Exception)
            {
            }
            catch (Exception)
            {
            }

            return ret;
        }

        public static int[] GetNotchSize(Context context)
        {
            // Stays [0, 0] when the lookup or the call fails.
            int[] ret = new int[2];
            try
            {
                var cls = context.ClassLoader.LoadClass("com.huawei.android.util.HwNotchSizeUtil");
                var method = cls.GetMethod("getNotchSize");
                ret = (int[])method.Invoke(cls);
            }
            catch (Java.Lang.Exception) { }
            catch (Exception) { }

            return ret;
        }
    }
}
