using System.Windows;

namespace EvroVex
{
    /// <summary>
    /// Interaction logic for Preview.xaml
    /// </summary>

    public partial class Preview : Window
    {
        /// <summary>
        /// Splash window, which MainWindow shows for about four seconds and then closes.
        /// </summary>
        public Preview()
        {
            InitializeComponent();
        }
    }
}
