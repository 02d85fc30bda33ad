using System.Windows;
using System.Windows.Controls;

namespace XmlViewerHPSFv2.Controls
{
    /// <summary>
    /// Interaction logic for MAMLPara.xaml
    /// </summary>
    public partial class MAMLPara : System.Windows.Controls.UserControl
    {
        // Using a DependencyProperty as the backing store for Text.  This enables animation, styling, binding, etc...
        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(MAMLPara));

        /// <summary>
        /// This is a plain CLR wrapper, because bindings and styles set TextProperty directly. Keep
        /// get/set free of extra logic.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public MAMLPara()
        {
            InitializeComponent();
        }
    }
}
