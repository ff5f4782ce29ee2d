/*
 * Reads the status bar's height in DIu or pixels, and hides or shows the bar.
 */
namespace Dordenor.Sdk.Abstractions.Services
{
    public interface IStatusBarService
    {
        double GetStatusBarHeightInDIu();

        double GetStatusBarHeightInPixels();

        void HideStatusBar();

        void ShowStatusBar();
    }
}
