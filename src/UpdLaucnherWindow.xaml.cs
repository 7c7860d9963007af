/*
 * Shows a modal message box whose ShowBox call blocks until the window closes and returns "Yes" if
 * Button_Yes ran, else "No".
 */
using System.Windows;

namespace EvroVex
{
    /// <summary>
    /// Interaction logic for UpdLaucnherWindow.xaml
    /// </summary>
    public partial class UpdLaucnherWindow : Window
    {
        /// <summary>
        /// Default answer; any close that skips Button_Yes, such as the title-bar close, returns
        /// it.
        /// </summary>
        private string result = "No";

        public UpdLaucnherWindow(string message)
        {
            InitializeComponent();
            Message.Text = message;
        }

        public static string ShowBox(string message)
        {
            UpdLaucnherWindow box = new UpdLaucnherWindow(message);
            // Blocks until Close, so result is final when read.
            box.ShowDialog();
            return box.result;
        }

        private void Button_Yes(object sender, RoutedEventArgs e)
        {
            result = "Yes";
            this.Close();
        }

        private void Button_No(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
