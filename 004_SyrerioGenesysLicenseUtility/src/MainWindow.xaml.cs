/*
 * Shows one panel at a time in mainDockPanel: a welcome panel once the window loads, or an
 * activation, deactivation or mode-switch wizard started by routed commands. AddWizardControl
 * first removes the panel tracked in m_control, then adds and records the new one, so starting any
 * wizard replaces what is shown. Three busy flags disable the matching command while its wizard is
 * open, and each completion or cancel handler clears its flag, removes the sending panel and
 * reloads the welcome panel. Request generation and diagnostics run as one-shot actions that
 * report through message boxes instead of panels.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Syrerio.Genesys.License.Control;
using Syrerio.Genesys.Windows.Common.Actions;
using Syrerio.Genesys.Windows.Common.Controls;

namespace Syrerio.Genesys.License.Utility
{
    /// <summary>
    /// Main window of the License Utility application.
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Busy flags, each true while its wizard is open and read by the matching CanExecute
        /// handler; starting deactivation or a mode switch clears only m_isActivating.
        /// </summary>
        bool m_isDeactivating = false;
        bool m_isActivating = false;
        bool m_isSwitchingMode = false;
        /// <summary>
        /// The panel currently in mainDockPanel, or null after RemoveWizardControl;
        /// AddWizardControl removes it before adding a new one.
        /// </summary>
        UserControl m_control = null;

        public LicenseMode LicensingMode { get; set; }

        public MainWindow()
        {
            // The culture is set before InitializeComponent so that localized strings and
            // formatting looked up while building the window use it.
            SetLocale();

            InitializeComponent();
            ConfigureForContext();

            // The mode starts as None and is passed to each new activation wizard.
            LicensingMode = LicenseMode.None;

            // The welcome panel is added only once the window has loaded, not in the constructor.
            Loaded += OnMainWindowLoaded;
        }

        private bool CanActivate { get { return !m_isActivating; } }
        private bool CanDeactivate { get { return !m_isDeactivating; } }
        private bool CanSwitchMode { get { return !m_isSwitchingMode; } }

        private void ActivateCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanActivate;
        }

        private void Activate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PerformActivation();
        }

        private void Deactivate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanDeactivate;
        }

        private void Deactivate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PerformDeactivation();
        }

        private void Request_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Request generation keeps no busy state, so its command is always enabled.
            e.CanExecute = true;
        }

        private void Request_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Any exception from saving the request is shown as a warning box with its message
                // instead of escaping the command handler.
                SaveLicenseRequestAction.Execute();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, LicenseUtilityStrings.MainWindow_ErrorDialog_Caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void SwitchLicenseMode_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSwitchMode;
        }

        private void SwitchLicenseMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PerformLicenseModeSwitch();
        }

        private void Diagnostics_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PerformDiagnostics();
        }

        private void OnHelpClick(object sender, RoutedEventArgs e)
        {
            HelpAction.Execute(HelpAction.HelpContextKey.WhoAmI);
        }

        private void PerformActivation()
        {
            // Starting one wizard clears the others' busy flags, because AddWizardControl replaces
            // whatever panel was open.
            m_isActivating = true;
            m_isDeactivating = false;
            m_isSwitchingMode = false;

            // The wizard receives this window and the current LicensingMode value.
            LicenseActivationWizardControl control = new LicenseActivationWizardControl(this, LicensingMode);
            control.ActivationSucceedEvent += OnActivationSucceedEvent;
            // On failure only the busy flag is cleared; the wizard stays in the dock.
            control.ActivationFailedEvent += OnActivationFailedEvent;
            control.ActivationCancelledEvent += OnActivationCancelledEvent;

            AddWizardControl(control);
        }

        private void OnActivationSucceedEvent(object sender, EventArgs e)
        {
            m_isActivating = false;

            // If sender is not a UserControl the cast gives null, RemoveWizardControl then only
            // clears m_control, and the wizard panel stays in the dock beside the welcome panel.
            UserControl control = sender as UserControl;
            RemoveWizardControl(control);

            LoadWelcome();
        }

        private void OnActivationFailedEvent(object sender, EventArgs e)
        {
            m_isActivating = false;
        }

        private void OnActivationCancelledEvent(object sender, CancelEventArgs e)
        {
            // Cancelling ends like a success unless the handler gets the args back with Cancel
            // set, in which case the wizard stays shown and m_isActivating stays true.
            if (!e.Cancel)
            {
                OnActivationSucceedEvent(sender, e);
            }
        }

        private void PerformDeactivation()
        {
            m_isDeactivating = true;
            m_isActivating = false;

            LicenseDeactivationControl control = new LicenseDeactivationControl();
            control.DeactivationEvent += OnDeactivatedEvent;
            control.DeactivationCancelledEvent += OnDeactivationCancelledEvent;

            AddWizardControl(control);
        }

        private void OnDeactivationCancelledEvent(object sender, EventArgs e)
        {
            // Cancelling deactivation ends exactly like completing it.
            OnDeactivatedEvent(sender, e);
        }

        private void OnDeactivatedEvent(object sender, EventArgs e)
        {
            m_isDeactivating = false;

            UserControl control = sender as UserControl;
            RemoveWizardControl(control);

            LoadWelcome();
        }

        private void PerformDiagnostics()
        {
            // The check runs synchronously, and the completion box appears afterwards whatever the
            // outcome; an exception from the check is not caught here.
            PerformLicenseCheckAction.Execute(this, ProductPrefix.LicenseManager, ProductInfo.ProductVersion);

            string text = LicenseUtilityStrings.MainWindow_Dialog_Text_DiagnosticsCompleted;

            MessageBox.Show(this, text, LicenseUtilityStrings.MainWindow_Dialog_Caption_DiagnosticsCompleted, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private void PerformLicenseModeSwitch()
        {
            m_isSwitchingMode = true;
            m_isActivating = false;

            // The control starts from the mode the license manager reports now, not from this
            // window's LicensingMode property.
            SwitchLicensingModeControl control = new SwitchLicensingModeControl(HaspLicenseManager.LicenseManager.GetCurrentLicensingMode());
            control.SwitchLicenseModeEvent += OnSwitchLicenseModeEvent;
            control.SwitchLicenseModeCancelledEvent += OnSwitchLicenseModeCancelledEvent;

            AddWizardControl(control);
        }

        private void OnSwitchLicenseModeCancelledEvent(object sender, EventArgs e)
        {
            // Cancelling a mode switch ends the same way as finishing one.
            OnSwitchLicenseModeEvent(sender, e);
        }

        private void OnSwitchLicenseModeEvent(object sender, EventArgs e)
        {
            UserControl control = sender as UserControl;
            RemoveWizardControl(control);

            m_isSwitchingMode = false;
            LoadWelcome();
        }

        private void OnMainWindowLoaded(object sender, RoutedEventArgs e)
        {
            LoadWelcome();
        }

        private void LoadWelcome()
        {
            UserControl control = new LicenseWelcomeControl();
            // A bottom margin of 10 leaves space below the welcome panel.
            control.Margin = new System.Windows.Thickness(0, 0, 0, 10);

            AddWizardControl(control);
        }

        private void AddWizardControl(UserControl control)
        {
            // Removing first keeps at most one tracked panel in the dock; when m_control is null
            // this only resets the field.
            RemoveWizardControl(m_control);

            // A null control leaves the dock without a tracked panel and m_control null.
            if (control != null)
            {
                mainDockPanel.Children.Add(control);
                m_control = control;
            }
        }

        private void RemoveWizardControl(UserControl control)
        {
            if (control != null)
            {
                mainDockPanel.Children.Remove(control);
            }

            // m_control is cleared even when the control passed in is not the tracked one, as
            // happens when a handler passes its sender.
            m_control = null;
        }

        private void ConfigureForContext()
        {
            // The license manager build hides mode switching and uses the plain product name as
            // title; other builds format the title and hide diagnostics.
            if (ProductInfo.IsLicenseManager)
            {
                Title = ProductInfo.ProductFullName;
                switchingModeBtn.Visibility = Visibility.Collapsed;
            }
            else
            {
                Title = string.Format(LicenseUtilityStrings.MainWindow_Caption, ProductInfo.ProductFullName);
                btnRunDiag.Visibility = Visibility.Collapsed;
            }

            // The deactivate button is hidden in both contexts.
            deactivateLicenseBtn.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Set the locale.
        /// </summary>
        private void SetLocale()
        {
            System.Globalization.CultureInfo culture = Syrerio.Genesys.Language.GetCultureInfo();

            // The default cultures apply to threads created later, while the final statement sets
            // the current thread's culture and UI culture from a second GetCultureInfo call.
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;

            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture = Syrerio.Genesys.Language.GetCultureInfo();
        }
    }
}
