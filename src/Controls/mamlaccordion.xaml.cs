/*
 * Code-behind for a user control whose MAMLExpander shows the MAMLAnswer element when expanded and
 * collapses it when closed.
 */
using System.Windows;
using System.Windows.Controls;

namespace XmlViewerHPSFv2.Controls
{
    /// <summary>
    /// Interaction logic for MAMLAccordion.xaml
    /// </summary>
    public partial class MAMLAccordion : System.Windows.Controls.UserControl
    {
        public MAMLAccordion()
        {
            InitializeComponent();    
        }

        private void MAMLExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Collapsed rather than Hidden, so the closed answer takes no layout space.
            MAMLAnswer.Visibility = Visibility.Collapsed;
        }

        private void MAMLExpander_Expanded(object sender, RoutedEventArgs e)
        {
            MAMLAnswer.Visibility = Visibility.Visible;
        }
    }
}
