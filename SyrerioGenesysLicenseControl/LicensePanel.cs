/*
 * Builds the shared layout for licence panels: a subclass passes a heading, adds labelled fields
 * and buttons through the protected helpers, and wraps work that can fail in Run or Try. Run
 * connects a provider through the licence manager, hands it to the job and disposes it when the
 * job returns or throws. Try catches any exception, logs it under the License category and shows
 * its message on the bottom line. A job that succeeds clears that line, which subclasses read back
 * through Message.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Syrerio.Genesys.License.Provider;
using Syrerio.Genesys.Logging;
using Syrerio.Genesys.Windows.Common.Controls;

namespace Syrerio.Genesys.License.Control
{
    /// <summary>
    /// The layout of the licence panels: a heading and the panel's fields, its buttons below them and a message line
    /// at the bottom that shows the licence provider's refusals.
    /// </summary>
    public class LicensePanel : UserControl
    {
        private readonly StackPanel m_fields = new StackPanel();
        private readonly StackPanel m_buttons = new StackPanel();
        private readonly TextBlock m_message = new TextBlock();

        protected LicensePanel(string heading)
        {
            m_fields.Margin = new Thickness(10);
            m_fields.Children.Add(new TextBlock { Text = heading, FontSize = 16, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 0, 0, 10) });
            m_buttons.Orientation = Orientation.Horizontal;
            m_buttons.Margin = new Thickness(10, 0, 10, 0);
            m_message.Margin = new Thickness(10);
            m_message.TextWrapping = TextWrapping.Wrap;
            m_message.Foreground = Brushes.DarkRed;

            DockPanel layout = new DockPanel();
            // Docked children are placed in the order they are added, so the message is added
            // first to take the very bottom and the buttons sit above it; m_fields, added last,
            // fills the remaining space.
            DockPanel.SetDock(m_message, Dock.Bottom);
            DockPanel.SetDock(m_buttons, Dock.Bottom);
            layout.Children.Add(m_message);
            layout.Children.Add(m_buttons);
            layout.Children.Add(m_fields);
            Content = layout;
        }

        /// <summary>The message line: the last refusal, empty after a job that succeeded.</summary>
        protected string Message
        {
            get { return m_message.Text; }
        }

        /// <summary>
        /// Returns the field it was given, so a subclass can add it under its label and keep a
        /// reference to it in one expression.
        /// </summary>
        protected T AddField<T>(string label, T field) where T : UIElement
        {
            m_fields.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 5, 0, 2) });
            m_fields.Children.Add(field);
            return field;
        }

        protected void AddButton(string text, RoutedEventHandler click)
        {
            Button button = new Button { Content = text, MinWidth = 80, Margin = new Thickness(0, 0, 10, 0) };
            button.Click += click;
            m_buttons.Children.Add(button);
        }

        protected static ComboBox Choice(IEnumerable items, object selected)
        {
            return new ComboBox { ItemsSource = items, SelectedItem = selected };
        }

        protected static string Describe(ActivationRecord record)
        {
            // Gives code, version, then mode and state in parentheses, such as "code version
            // (Local, activated)".
            return string.Format("{0} {1} ({2}, {3})", record.ProductCode, record.Version, record.Mode, record.IsActivated ? "activated" : "deactivated");
        }

        /// <summary>
        /// Runs a job on a provider logged in to the licence; a failure is logged and shown, and gives false.
        /// </summary>
        protected bool Run(Action<HaspLicenseProvider> job)
        {
            return Try(() =>
            {
                // The using block disposes the provider even when the job throws; the exception
                // then goes on to Try.
                using (HaspLicenseProvider provider = HaspLicenseManager.LicenseManager.Connect())
                {
                    job(provider);
                }
            });
        }

        protected bool Try(Action job)
        {
            try
            {
                job();
                // Cleared only after the job has returned, so a refusal stays shown until a later
                // job succeeds.
                m_message.Text = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException(ex, LogCategory.License);
                m_message.Text = ex.Message;
                return false;
            }
        }
    }
}
