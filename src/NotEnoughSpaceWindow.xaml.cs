/*
 * Shows the recommended free space in gigabytes, passed in as text by the update button handler,
 * and closes when its button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace EvroVex
{
    /// <summary>
    /// Interaction logic for NotEnoughSpaceWindow.xaml
    /// </summary>
    public partial class NotEnoughSpaceWindow : Window
    {
        public NotEnoughSpaceWindow(string memory)
        {
            InitializeComponent();
            Memory.Text = "Not enough disk space to install. The recommended amount is " + memory + " Gb.";
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
