/*
 * Window-level part of InstallationView. It declares Win32 imports for screen metrics, finding and
 * focusing windows, sending messages and moving files at the next restart. Its WPF event handlers
 * log to the engine, close Burn's splash screen, keep the license manager or setup window in
 * front, and turn a close during an apply into a cancel request.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using BootstrapperApp.Model;
using Microsoft.Win32;

namespace SyreFen;

public partial class InstallationView
{
    public enum DeviceCap
    {
        /// <summary>
        /// These are GetDeviceCaps indices. HORZRES and VERTRES return the screen size after DPI
        /// scaling, and DESKTOPHORZRES and DESKTOPVERTRES return the physical size.
        /// </summary>
        HORZRES = 8,
        VERTRES = 10,
        DESKTOPVERTRES = 117,
        DESKTOPHORZRES = 118
    }

    public struct RECT
    {
        public int left;

        public int top;

        public int right;

        public int bottom;
    }

    /// <summary>
    /// In Win32, a handle value of -1 is HWND_TOPMOST, the SetWindowPos insert-after value that
    /// keeps a window above all windows that are not topmost.
    /// </summary>
    private static readonly IntPtr HWND_TOPMOST = new(-1);

    private static void CloseSplashScreen_Handler(object sender, RoutedEventArgs e)
    {
        Engine.CloseSplashScreen();
    }

    private void ShutdownDispatcher_Handler(object sender, EventArgs e)
    {
        // InvokeShutdown ends this dispatcher's message loop, so a Dispatcher.Run on this thread
        // returns.
        Dispatcher.InvokeShutdown();
    }

    /// <summary>
    /// This MoveFileEx flag does not move the file now; it queues the move or delete for the next
    /// system restart.
    /// </summary>
    private const int MOVEFILE_DELAY_UNTIL_REBOOT = 0x4;

    /// <summary>The running bundle's model, as InstallationView.6 names it.</summary>
    private static BootstrapperCore.Model Model => BootstrapperApp.Model;

    [DllImport("gdi32.dll")]
    private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

    [DllImport("user32.dll")]
    private static extern bool SetProcessDPIAware();

    [DllImport("user32.dll")]
    private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

    [DllImport("user32.dll")]
    private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, string lpszClass, string lpszWindow);

    [DllImport("user32.dll")]
    private static extern IntPtr GetForegroundWindow();

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int count);

    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern bool IsWindowVisible(IntPtr hWnd);

    /// <summary>
    /// SetLastError = true keeps the Win32 error code, so Marshal.GetLastWin32Error can read it
    /// after a false result.
    /// </summary>
    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, int dwFlags);

    /// <summary>Closes Burn's splash screen before a start-up check shows a message.</summary>
    private void CloseEvvovikSplash()
    {
        Engine.CloseSplashScreen();
    }

    /// <summary>While the license manager runs, its window is kept in front of the setup window.</summary>
    private void WindowActivated(object sender, EventArgs e)
    {
        BringLMWindowToFront();
    }

    /// <summary>Raises the CodeMeter password dialog or the setup window again; called with null args from WindowLostFocus.</summary>
    private void WindowDeactivated(object sender, EventArgs e)
    {
        BringBAWindowToFront();
    }

    private void ViewLoaded(object sender, RoutedEventArgs e)
    {
        Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: ViewLoaded");
        // Activate brings the window to the foreground once its content has loaded.
        Activate();
    }

    private void WindowClosed(object sender, EventArgs e)
    {
        Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: WindowClosed, result " + BootstrapperApp.Model.Result);
    }

    /// <summary>Closing the window while the engine applies asks to cancel instead.</summary>
    private void WindowClosing(object sender, CancelEventArgs e)
    {
        // While the engine is applying and the install is not yet complete, the close is cancelled
        // and the window stays open. Cancel_Click is then called with null event args. In every
        // other case the window closes.
        if (IVM.IsApplying && !m_bInstallCompleted)
        {
            e.Cancel = true;
            Cancel_Click(sender, null);
        }
    }

    private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "IV: Window size " + e.NewSize);
    }
}
