/*
 * Code-behind for a user control whose content comes from its XAML. The constructor only loads it.
 */
using System.Windows;
using System.Windows.Controls;

namespace XmlViewerHPSFv2.Controls
{
    /// <summary>
    /// Interaction logic for MAMLTable.xaml
    /// </summary>
    public partial class MAMLTable : System.Windows.Controls.UserControl
    {
        public MAMLTable()
        {
            InitializeComponent();
        }
    }
}
