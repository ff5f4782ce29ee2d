/*
 * Tests drive the library's Android services by setting device state through the Device helper and
 * the Android classes, then assert what the services report or raise. The inputs set are display
 * metrics, Build fields, window flags, the status bar and keyboard heights, sticky broadcasts and
 * a vendor class built at run time. All tests share one global device held in statics. Display
 * size, Build fields and the current activity therefore carry into later tests unless a test sets
 * them again. Several tests also depend on call order, because the asserts expect services to keep
 * what an earlier call saw, such as the first display size or the first Widevine level.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Dordenor.Sdk.Lib.Droid.Services.Implementations;
using Dordenor.Sdk.Lib.Droid.Utils;
using Dordenor.Sdk.Portable.Infrastructure;
using Java.Util;
using Plugin.CurrentActivity;
using Xunit;

namespace Dordenor.Sdk.Lib.Droid.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void KeyboardEventsFollowTheSoftKeyboardUnlessPaused()
        {
            // NewActivity also makes this the current activity in CrossCurrentActivity.
            Activity activity = Device.NewActivity();
            Device.SetDisplay(1080, 1920, 2f);
            InputMethodManager.KeyboardHeight = 600;
            var keyboard = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            var editText = new EditText(activity);
            int shown = 0, hidden = 0;
            var heights = new List<double>();
            using (var service = new DroidKeyboardService())
            {
                service.OnKeyboardShown += (sender, e) => shown++;
                service.OnKeyboardHidden += (sender, e) => hidden++;
                service.OnKeyboardHeightChanged += (sender, e) => heights.Add(e.Height);

                // Showing the keyboard fires the window's global-layout event; a 600 px keyboard
                // at density 2 should be reported as 300.
                keyboard.ShowSoftInput(editText, ShowFlags.Implicit);
                Assert.Equal((1, 0), (shown, hidden));
                // Hiding is expected to raise one hidden event and a height of 0, giving the
                // heights 300 then 0.
                service.HideKeyboard();
                Assert.Equal((1, 1), (shown, hidden));
                Assert.Equal(new[] { 300.0, 0.0 }, heights);

                // While the app is paused, a show and a hide must raise no events, so the counts
                // stay at (1, 1).
                StateManager.OnAppPaused();
                keyboard.ShowSoftInput(editText, ShowFlags.Implicit);
                service.HideKeyboard();
                Assert.Equal((1, 1), (shown, hidden));
                StateManager.OnAppResumed();
                // After resuming, showing the keyboard again must count as a second shown event.
                keyboard.ShowSoftInput(editText, ShowFlags.Implicit);
                Assert.Equal((2, 1), (shown, hidden));
            }
        }

        [Fact]
        public void StatusBarHeightFollowsHideAndShow()
        {
            Activity activity = Device.NewActivity();
            Device.SetDisplay(1080, 1920, 3f);
            // StatusBarHeight is static, so it is set again here; 72 px at density 3 is 24 dp, the
            // pair expected next.
            Window.StatusBarHeight = 72;
            var service = new DroidStatusBarService(new DroidThreadService());
            Assert.Equal((72, 24), (service.GetStatusBarHeightInPixels(), service.GetStatusBarHeightInDIu()));

            // KeepScreenOn is set first so the asserts can check that hiding adds Fullscreen
            // without dropping the other flag.
            activity.Window.Attributes.Flags = WindowManagerFlags.KeepScreenOn;
            service.HideStatusBar();
            // The flags are checked only after the main thread has run everything posted to it.
            Device.RunMainThread();
            Assert.Equal(WindowManagerFlags.KeepScreenOn | WindowManagerFlags.Fullscreen, activity.Window.Attributes.Flags);
            // With Fullscreen set, the visible frame starts at the top, so the height is expected
            // to be 0.
            Assert.Equal(0, service.GetStatusBarHeightInPixels());
            service.ShowStatusBar();
            Device.RunMainThread();
            Assert.Equal(WindowManagerFlags.KeepScreenOn, activity.Window.Attributes.Flags);

            // With no current activity, the height is expected to fall back to 0.
            CrossCurrentActivity.Current.Activity = null;
            Assert.Equal(0, service.GetStatusBarHeightInPixels());
        }

        [Fact]
        public void ScreenHeightIsTheLongSideOnPhonesAndTheShortSideOnTablets()
        {
            var service = new DroidScreenDimensionsService();
            // For 1920x1080 at density 3, the long side 1920/3 = 640 is expected as the height and
            // the short side 1080/3 = 360 as the width.
            Device.SetDisplay(1920, 1080, 3f);
            Assert.Equal((640, 360), (service.GetScreenHeightDIu(), service.GetScreenWidthDIu()));
            Assert.Equal((1920, 1920), (service.GetScreenHeightPx(), service.GetScreenWidthPx()));

            // For 1600x2560 at density 2 (800x1280 dp), the short side is 800 dp, at least 600, so
            // the device counts as a tablet; the short side 800 is then expected as the height.
            Device.SetDisplay(1600, 2560, 2f);
            Assert.Equal((800, 1280), (service.GetScreenHeightDIu(), service.GetScreenWidthDIu()));
            Assert.Equal((1600, 1600), (service.GetScreenHeightPx(), service.GetScreenWidthPx()));
        }

        [Fact]
        public void MetricsRoundDpAndKeepTheFirstDisplaySize()
        {
            var service = new DroidMetricsService();
            Device.SetDisplay(1080, 1920, 1.5f);
            // 15 dp at density 1.5 is 22.5 px, which is expected to come out as 22.
            Assert.Equal(22, service.DpToPx(15, Application.Context));
            service.GetDisplaySize(Application.Context);
            // After rotating the display, the asserts expect the size from the first call,
            // 1080x1920.
            Device.SetDisplay(1920, 1080, 1.5f);
            Point size = service.GetDisplaySize(Application.Context);
            Assert.Equal((1080, 1920), (size.X, size.Y));
        }

        [Fact]
        public void DeviceInfoComesFromTheDevice()
        {
            // Build fields are static and stay set for later tests; the tag test-keys makes the
            // build-tag root check true.
            Build.Manufacturer = "Acme";
            Build.Model = "X1";
            Build.Tags = "test-keys";
            var info = new DroidDeviceInfo();
            info.Initialize();
            Assert.Equal("Acme X1", info.Model);
            Assert.True(info.IsRooted);
            Assert.Equal("android", new DroidDevicePlatform().PlatformCodename);

            // Before any battery broadcast the level is -1; a level of 45 on a scale of 50 then
            // gives 90 percent.
            Assert.Equal(-1, info.BatteryLevel);
            Application.Context.SendStickyBroadcast(new Intent(Intent.ActionBatteryChanged).PutExtra("level", 45).PutExtra("scale", 50));
            Assert.Equal(90, info.BatteryLevel);

            var widevine = new MediaDrm(new UUID(unchecked((long)0xEDEF8BA979D64ACE), unchecked((long)0xA3C827DCD51D21ED)));
            // A blank level is passed through, but once L1 has been read it is kept, so setting L3
            // afterwards still gives L1.
            widevine.SetPropertyString("securityLevel", " ");
            Assert.Equal(" ", info.WidevineSecurityLevel);
            widevine.SetPropertyString("securityLevel", "L1");
            Assert.Equal("L1", info.WidevineSecurityLevel);
            widevine.SetPropertyString("securityLevel", "L3");
            Assert.Equal("L1", info.WidevineSecurityLevel);
        }

        /// <summary>
        /// Public and static with no parameters, so the emitted getNotchSize can call it and the
        /// Method stub, which passes no arguments, can run it.
        /// </summary>
        public static int[] VendorNotchSize()
        {
            return new[] { 120, 80 };
        }

        [Fact]
        public void NotchComesFromTheVendorClassWhereTheDeviceHasIt()
        {
            // Before the vendor type exists, the asserts expect no notch and a size of {0, 0}.
            Assert.False(NotchUtil.HasNotchInScreen(Application.Context));
            Assert.Equal(new[] { 0, 0 }, NotchUtil.GetNotchSize(Application.Context));

            // The type carries the vendor's Java class name in a Register attribute, which is the
            // name the class loader searches for.
            TypeBuilder vendorClass = AssemblyBuilder.DefineDynamicAssembly(new AssemblyName("Vendor"), AssemblyBuilderAccess.Run)
                .DefineDynamicModule("Vendor").DefineType("HwNotchSizeUtil", TypeAttributes.Public);
            vendorClass.SetCustomAttribute(new CustomAttributeBuilder(
                typeof(RegisterAttribute).GetConstructor(new[] { typeof(string) }), new object[] { "com/huawei/android/util/HwNotchSizeUtil" }));
            // hasNotchInScreen pushes the constant 1 and returns it, which gives true.
            ILGenerator hasNotch = vendorClass.DefineMethod("hasNotchInScreen", MethodAttributes.Public | MethodAttributes.Static, typeof(bool), Type.EmptyTypes).GetILGenerator();
            hasNotch.Emit(OpCodes.Ldc_I4_1);
            hasNotch.Emit(OpCodes.Ret);
            ILGenerator notchSize = vendorClass.DefineMethod("getNotchSize", MethodAttributes.Public | MethodAttributes.Static, typeof(int[]), Type.EmptyTypes).GetILGenerator();
            notchSize.Emit(OpCodes.Call, typeof(DeviceTests).GetMethod(nameof(VendorNotchSize)));
            notchSize.Emit(OpCodes.Ret);
            // CreateType completes the type; before this call the vendor class cannot be loaded,
            // which is why the checks before it find no notch.
            vendorClass.CreateType();

            Assert.True(NotchUtil.HasNotchInScreen(Application.Context));
            Assert.Equal(new[] { 120, 80 }, NotchUtil.GetNotchSize(Application.Context));
        }
    }
}
