using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Xml.Serialization;
using BootstrapperApp.Model;
using Microsoft.Win32;

namespace SyreFen;

public partial class InstallationView : Window, IComponentConnector
{
    public enum DeviceCap
    {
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

    private static readonly IntPtr HWND_TOPMOST = new(-1);

    private static void CloseSplashScreen_Handler(object sender, RoutedEventArgs e)
    {
        Engine.CloseSplashScreen();
    }

    private void ShutdownDispatcher_Handler(object sender, EventArgs e)
    {
        Dispatcher.InvokeShutdown();
    }

    [DebuggerNonUserCode]
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    void IComponentConnector.Connect(int connectionId, object target)
    {
        int num = connectionId;
        switch (num)
        {
            case 1:
                ((InstallationView)target).Activated += WindowActivated;
                ((InstallationView)target).LostFocus += WindowLostFocus;
                ((InstallationView)target).Deactivated += WindowDeactivated;
                ((InstallationView)target).Loaded += ViewLoaded;
                ((InstallationView)target).Closed += WindowClosed;
                ((InstallationView)target).Closing += WindowClosing;
                ((InstallationView)target).SizeChanged += Window_SizeChanged;
                break;
            case 2:
                MainGrid = (Grid)target;
                MainGrid.MouseDown += MainGrid_MouseDown;
                break;
            case 3:
                MainBubble = (Grid)target;
                break;
            case 4:
                MainMenu = (TabControl)target;
                break;
            case 5:
                InstallLanguageTab = (TabItem)target;
                break;
            case 6:
                LanguageOptions = (StackPanel)target;
                break;
            case 7:
                WelcomeTab = (TabItem)target;
                break;
            case 8:
                WelcomeLabel = (Label)target;
                break;
            case 9:
                WelcomePanel = (StackPanel)target;
                break;
            case 10:
                SetupInstructions = (TextBlock)target;
                break;
            case 11:
                SetupWarning = (TextBlock)target;
                break;
            case 12:
                DetectionTab = (TabItem)target;
                break;
            case 13:
                DetectionGrid = (Grid)target;
                break;
            case 14:
                DetectionLabel = (Label)target;
                break;
            case 15:
                AppSettingsLabel = (Label)target;
                break;
            case 16:
                DetectionPanel = (StackPanel)target;
                break;
            case 17:
                DetectedVersionVar = (TextBlock)target;
                break;
            case 18:
                DetectedPathVar = (TextBlock)target;
                break;
            case 19:
                ReplaceOldversionCheckBox = (CheckBox)target;
                ReplaceOldversionCheckBox.Click += ReplaceOldversionCheckBox_Click;
                break;
            case 20:
                ConfigFiles = (CheckBox)target;
                ConfigFiles.Click += ConfigFilesCheckedClick;
                break;
            case 21:
                LanguageSettingsPanel = (StackPanel)target;
                break;
            case 22:
                RegionTabInstruction1 = (TextBlock)target;
                break;
            case 23:
                AppLanguageGrid = (Grid)target;
                break;
            case 24:
                AppLanguageSelectionBox = (ComboBox)target;
                AppLanguageSelectionBox.SelectionChanged += AppLanguageChanged;
                break;
            case 25:
                RegionTabInstruction2 = (TextBlock)target;
                break;
            case 26:
                AppRegionGrid = (Grid)target;
                break;
            case 27:
                AppRegionSelectionBox = (ComboBox)target;
                AppRegionSelectionBox.SelectionChanged += AppRegionChanged;
                break;
            case 28:
                ConfigurationTab = (TabItem)target;
                break;
            case 29:
                ConfigurationLabel = (Label)target;
                break;
            case 30:
                InstallDirGroupbox = (GroupBox)target;
                break;
            case 31:
                InstallDirText = (TextBlock)target;
                break;
            case 32:
                InstalldirBrowse = (Button)target;
                InstalldirBrowse.Click += InstalldirBrowse_Click;
                break;
            case 33:
                DataFoldersDependentCheckBox = (CheckBox)target;
                DataFoldersDependentCheckBox.Checked += DataFoldersDependentChecked_Click;
                DataFoldersDependentCheckBox.Unchecked += DataFoldersDependentUnchecked_Click;
                break;
            case 34:
                DatadirGroupbox = (GroupBox)target;
                break;
            case 35:
                DataDirText = (TextBlock)target;
                break;
            case 36:
                DatadirBrowse = (Button)target;
                DatadirBrowse.Click += DatadirBrowse_Click;
                break;
            case 37:
                CAMdatadirGroupbox = (GroupBox)target;
                break;
            case 38:
                CAMdataDirText = (TextBlock)target;
                break;
            case 39:
                CAMdatadirBrowse = (Button)target;
                CAMdatadirBrowse.Click += CAMdatadirBrowse_Click;
                break;
            case 40:
                CommonDatadirGroupbox = (GroupBox)target;
                break;
            case 41:
                CommonDataDirText = (TextBlock)target;
                break;
            case 42:
                CommonDataDirBrowse = (Button)target;
                CommonDataDirBrowse.Click += CommonDataDirBrowse_Click;
                break;
            case 43:
                TLibBioDirGroupbox = (GroupBox)target;
                break;
            case 44:
                TLibDirText = (TextBlock)target;
                break;
            case 45:
                TLibdirBrowse = (Button)target;
                TLibdirBrowse.Click += TLibdirBrowse_Click;
                break;
            case 46:
                LicenseAgreementTab = (TabItem)target;
                break;
            case 47:
                LicenseAgreementRow = (RowDefinition)target;
                break;
            case 48:
                LicenseAgreementLabel = (Label)target;
                break;
            case 49:
                LicenseAgreementPanel = (StackPanel)target;
                break;
            case 50:
                LicenseAgreementInstructions = (TextBlock)target;
                break;
            case 51:
                LicenseAgreement = (RichTextBox)target;
                break;
            case 52:
                LicenseAgreementCheckbox = (CheckBox)target;
                LicenseAgreementCheckbox.Checked += LicenseAgreement_Checked;
                LicenseAgreementCheckbox.Unchecked += LicenseAgreement_Checked;
                break;
            case 53:
                DisclaimerAgreementTab = (TabItem)target;
                break;
            case 54:
                DisclaimerAgreementRow = (RowDefinition)target;
                break;
            case 55:
                DisclaimerAgreementLabel = (Label)target;
                break;
            case 56:
                DisclaimerAgreementPanel = (StackPanel)target;
                break;
            case 57:
                DisclaimerAgreementInstructions = (TextBlock)target;
                break;
            case 58:
                DisclaimerAgreement = (RichTextBox)target;
                break;
            case 59:
                DisclaimerAgreementCheckbox = (CheckBox)target;
                DisclaimerAgreementCheckbox.Checked += DisclaimerAgreement_Checked;
                DisclaimerAgreementCheckbox.Unchecked += DisclaimerAgreement_Checked;
                break;
            case 60:
                LicenseCheckTab = (TabItem)target;
                break;
            case 61:
                LicenseCheckTabRow = (RowDefinition)target;
                break;
            case 62:
                LicenseCheckLabel = (Label)target;
                break;
            case 63:
                LicenseCheckInstructions = (TextBlock)target;
                break;
            case 64:
                LicenseCheckResultNoDongle = (TextBlock)target;
                break;
            case 65:
                LicenseCheckCheckBox = (CheckBox)target;
                LicenseCheckCheckBox.Checked += LicenseCheckCheckBoxChecked_Click;
                LicenseCheckCheckBox.Unchecked += LicenseCheckCheckBoxUnChecked_Click;
                break;
            case 66:
                CodeMeterInstalledCheckTab = (TabItem)target;
                break;
            case 67:
                CodeMeterInstalledCheck = (TextBlock)target;
                break;
            case 68:
                CodeMeterInstalledCheckExecutionTab = (TabItem)target;
                break;
            case 69:
                CodeMeterInstalledCheckExecution = (TextBlock)target;
                break;
            case 70:
                LicenseCheckExecutionTab = (TabItem)target;
                break;
            case 71:
                LicenseCheckExecution = (TextBlock)target;
                break;
            case 72:
                LicenseCheckResultTab = (TabItem)target;
                break;
            case 73:
                LicenseCheckResultTabRow = (RowDefinition)target;
                break;
            case 74:
                LicenseCheckResultLabel = (Label)target;
                break;
            case 75:
                LicenseCheckResultPanel = (VirtualizingStackPanel)target;
                break;
            case 76:
                LicenseCheckResultOK = (TextBlock)target;
                break;
            case 77:
                LicenseCheckResultFailed1 = (TextBlock)target;
                break;
            case 78:
                LicenseCheckResultFailed2 = (TextBlock)target;
                break;
            case 79:
                DemoInstruction = (TextBlock)target;
                break;
            case 80:
                DemoOptionCheckBox = (CheckBox)target;
                DemoOptionCheckBox.Checked += DemoOptionChecked_Click;
                DemoOptionCheckBox.Unchecked += DemoOptionUnchecked_Click;
                break;
            case 81:
                LicenseCheckCheckBox2 = (CheckBox)target;
                LicenseCheckCheckBox2.Checked += LicenseCheckCheckBoxChecked_Click;
                LicenseCheckCheckBox2.Unchecked += LicenseCheckCheckBoxUnChecked_Click;
                break;
            case 82:
                LicenseManagerTab = (TabItem)target;
                break;
            case 83:
                LicenseManagerHeader = (TextBlock)target;
                break;
            case 84:
                LicenseManagerInstructions = (TextBlock)target;
                break;
            case 85:
                LicenseManagerExecutionTab = (TabItem)target;
                break;
            case 86:
                LicenseManagerExecution = (TextBlock)target;
                break;
            case 87:
                InstallTab = (TabItem)target;
                break;
            case 88:
                ProgressPhotoFrameRow = (RowDefinition)target;
                break;
            case 89:
                ProgressPhotoFrame = (KBPhotoFrame.PhotoFrame)target;
                break;
            case 90:
                InstallStackPanel = (StackPanel)target;
                break;
            case 91:
                InstallWheel = (SpinningWheelControl)target;
                break;
            case 92:
                InstallStatus = (TextBlock)target;
                break;
            case 93:
                progressBar = (ProgressBar)target;
                break;
            case 94:
                ResultTab = (TabItem)target;
                break;
            case 95:
                ResultTabRow = (RowDefinition)target;
                break;
            case 96:
                ResultStackPanel = (VirtualizingStackPanel)target;
                break;
            case 97:
                ActionStateAppliedInstall = (TextBlock)target;
                break;
            case 98:
                ActionStateFailedInstall = (TextBlock)target;
                break;
            case 99:
                ResultInstruction = (TextBlock)target;
                break;
            case 100:
                NewsletterURLBlock = (TextBlock)target;
                break;
            case 101:
                NewsletterHyperLink = (Hyperlink)target;
                NewsletterHyperLink.RequestNavigate += NavigateURL_Click;
                NewsletterHyperLink.MouseEnter += HyperlinkOnMouseEnter;
                NewsletterHyperLink.MouseLeave += HyperlinkOnMouseLeave;
                break;
            case 102:
                NewsletterURL = (TextBlock)target;
                break;
            case 103:
                StartAppCheckBox = (CheckBox)target;
                StartAppCheckBox.Click += StartAppCheckBoxChecked_Click;
                break;
            case 104:
                RebootCheckBox = (CheckBox)target;
                RebootCheckBox.Click += RebootCheckBoxChecked_Click;
                break;
            case 105:
                UninstallWelcomeTab = (TabItem)target;
                break;
            case 106:
                UninstallWelcomeTabRow = (RowDefinition)target;
                break;
            case 107:
                UninstallInstruction = (TextBlock)target;
                break;
            case 108:
                UninstallNotneeded = (TextBlock)target;
                break;
            case 109:
                UninstallOptionsPanel = (VirtualizingStackPanel)target;
                break;
            case 110:
                DeleteApplicationCheckBox = (CheckBox)target;
                DeleteApplicationCheckBox.Checked += DeleteApplicationCheckBoxChecked_Click;
                DeleteApplicationCheckBox.Unchecked += DeleteApplicationCheckBoxChecked_Click;
                break;
            case 111:
                DeleteDatadirCheckBox = (CheckBox)target;
                DeleteDatadirCheckBox.Checked += DeleteDatadirCheckBoxChecked_Click;
                DeleteDatadirCheckBox.Unchecked += DeleteDatadirCheckBoxChecked_Click;
                break;
            case 112:
                DeleteTLibBioDirCheckBox = (CheckBox)target;
                DeleteTLibBioDirCheckBox.Checked += DeleteTLibBioDirCheckBoxChecked_Click;
                DeleteTLibBioDirCheckBox.Unchecked += DeleteTLibBioDirCheckBoxChecked_Click;
                break;
            case 113:
                DeleteLogsDirCheckBox = (CheckBox)target;
                DeleteLogsDirCheckBox.Checked += DeleteLogsDirCheckBoxChecked_Click;
                DeleteLogsDirCheckBox.Unchecked += DeleteLogsDirCheckBoxChecked_Click;
                break;
            case 114:
                DeleteCommonDatadirCheckBox = (CheckBox)target;
                DeleteCommonDatadirCheckBox.Checked += DeleteCommonDatadirCheckBoxChecked_Click;
                DeleteCommonDatadirCheckBox.Unchecked += DeleteCommonDatadirCheckBoxChecked_Click;
                break;
            case 115:
                DeleteCAMdatadirCheckBox = (CheckBox)target;
                DeleteCAMdatadirCheckBox.Checked += DeleteCAMdatadirCheckBoxChecked_Click;
                DeleteCAMdatadirCheckBox.Unchecked += DeleteCAMdatadirCheckBoxChecked_Click;
                break;
            case 116:
                DeleteTLibDirCheckBox = (CheckBox)target;
                DeleteTLibDirCheckBox.Checked += DeleteTLibDirCheckBoxChecked_Click;
                DeleteTLibDirCheckBox.Unchecked += DeleteTLibDirCheckBoxChecked_Click;
                break;
            case 117:
                DeleteStackdataDirCheckBox = (CheckBox)target;
                DeleteStackdataDirCheckBox.Checked += DeleteStackdataDirCheckBoxChecked_Click;
                DeleteStackdataDirCheckBox.Unchecked += DeleteStackdataDirCheckBoxChecked_Click;
                break;
            case 118:
                DeleteRegistryCheckBox = (CheckBox)target;
                DeleteRegistryCheckBox.Checked += DeleteRegistryCheckBoxChecked_Click;
                DeleteRegistryCheckBox.Unchecked += DeleteRegistryCheckBoxChecked_Click;
                break;
            case 119:
                DeleteAllCheckBox = (CheckBox)target;
                DeleteAllCheckBox.Checked += DeleteAllCheckBoxChecked_Click;
                DeleteAllCheckBox.Unchecked += DeleteAllCheckBoxChecked_Click;
                break;
            case 120:
                UninstallProgressTab = (TabItem)target;
                break;
            case 121:
                UninstallWheel = (SpinningWheelControl)target;
                break;
            case 122:
                UninstallStatus = (TextBlock)target;
                break;
            case 123:
                UninstallStatusFinalizing = (TextBlock)target;
                break;
            case 124:
                progressBar2 = (ProgressBar)target;
                break;
            case 125:
                UninstallResultTab = (TabItem)target;
                break;
            case 126:
                UninstallResultTabRow = (RowDefinition)target;
                break;
            case 127:
                ActionStateAppliedUninstall = (TextBlock)target;
                break;
            case 128:
                ActionStateFailedUninstall = (TextBlock)target;
                break;
            case 129:
                UninstallRebootCheckBox = (CheckBox)target;
                UninstallRebootCheckBox.Click += RebootCheckBoxChecked_Click;
                break;
            case 130:
                StepBorder = (Border)target;
                break;
            case 131:
                StepGrid = (Grid)target;
                break;
            case 132:
                StepBorderVertical = (Border)target;
                break;
            case 133:
                Description = (TabControl)target;
                break;
            case 134:
                EmptyDescription = (TabItem)target;
                break;
            case 135:
                InstallLanguageDescription = (TabItem)target;
                break;
            case 136:
                WelcomeDescription = (TabItem)target;
                break;
            case 137:
                RegionDescription = (TabItem)target;
                break;
            case 138:
                CustomDescription = (TabItem)target;
                break;
            case 139:
                LicenseDescription = (TabItem)target;
                break;
            case 140:
                DisclaimerDescription = (TabItem)target;
                break;
            case 141:
                LicenseCheckDescription = (TabItem)target;
                break;
            case 142:
                LicenseCheckDescriptionNoSkip = (TabItem)target;
                break;
            case 143:
                CodeMeterInstalledCheckDescription = (TabItem)target;
                break;
            case 144:
                LicenseCheckResultOKDescription = (TabItem)target;
                break;
            case 145:
                LicenseCheckResultDemoDescription = (TabItem)target;
                break;
            case 146:
                LicenseCheckResultArgesDescription = (TabItem)target;
                break;
            case 147:
                LicenseCheckResultFailDescription = (TabItem)target;
                break;
            case 148:
                LicenseCheckResultFailDescriptionNoDemo = (TabItem)target;
                break;
            case 149:
                LicenseCheckResultFailDescriptionNoDemoNoSkip = (TabItem)target;
                break;
            case 150:
                LicenseCheckNoDongleDescription = (TabItem)target;
                break;
            case 151:
                LicenseCheckExecutionDescription = (TabItem)target;
                break;
            case 152:
                LicenseManagerExecutionDescription = (TabItem)target;
                break;
            case 153:
                LicenseManagerResultDescription = (TabItem)target;
                break;
            case 154:
                DemoDescription = (TabItem)target;
                break;
            case 155:
                DemoDescriptionText = (TextBlock)target;
                break;
            case 156:
                CleanupDescription = (TabItem)target;
                break;
            case 157:
                InstallDescription = (TabItem)target;
                break;
            case 158:
                ResultDescription = (TabItem)target;
                break;
            case 159:
                ResultDescriptionTextBlock = (TextBlock)target;
                break;
            case 160:
                ResultStartDescription = (TabItem)target;
                break;
            case 161:
                ResultStartDescriptionTextBlock = (TextBlock)target;
                break;
            case 162:
                CancelDescription = (TabItem)target;
                break;
            case 163:
                UninstallWelcomeDescription = (TabItem)target;
                break;
            case 164:
                UninstallDescription = (TabItem)target;
                break;
            case 165:
                UninstallResultDescription = (TabItem)target;
                break;
            case 166:
                CancelButton = (Button)target;
                CancelButton.Click += Cancel_Click;
                break;
            case 167:
                NextPanel = (StackPanel)target;
                break;
            case 168:
                Next = (Button)target;
                Next.Click += Next_Click;
                break;
            case 169:
                NextLabel = (Label)target;
                break;
            case 170:
                FinishPanel = (StackPanel)target;
                break;
            case 171:
                Finish = (Button)target;
                Finish.Click += CloseScreenClick;
                break;
            case 172:
                FinishLabel = (Label)target;
                break;
            case 173:
                CloseScreen = (Button)target;
                CloseScreen.Click += CloseScreenClick;
                break;
            case 174:
                ProductHeaderLogo = (System.Windows.Controls.Image)target;
                break;
            case 175:
                inLabFamilyLabel = (Label)target;
                break;
            case 176:
                AppWatermark = (System.Windows.Controls.Image)target;
                break;
            default:
                _contentLoaded = true;
                break;
        }
    }
}
