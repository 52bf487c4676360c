using System.ServiceModel;

namespace Syrerio.Genesys.Connector.Common
{
    /// <summary>
    /// Tells the user of an expected failure (a refusal, a missing choice) in a message box, rather than as an error.
    /// </summary>
    public static class ExceptionHandler
    {
        public static void HandleExpectedException(string text, string caption)
        {
            System.Windows.Forms.MessageBox.Show(text, caption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// The message box of a WPF window, over its owner.
        /// </summary>
        public static void HandleExpectedException(string text, string caption, System.Windows.Window owner)
        {
            System.Windows.MessageBox.Show(owner, text, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>
        /// A refusal of the repository server: its reason is the text.
        /// </summary>
        public static void HandleExpectedException<T>(FaultException<T> fault)
        {
            HandleExpectedException(fault.Message, ProductInfo.ProductName);
        }
    }
}
