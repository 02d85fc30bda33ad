/*
 * Makes an ItemsControl act as an accordion. When the template is applied, each Expander in Items
 * gets an Expanded handler, and opening one collapses all the others. Only Expanders already in
 * Items at that moment get the handler.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace XmlViewerHPSFv2.Controls
{
    public class Accordion : ItemsControl
    {
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            foreach (var item in Items)
            {
                Expander expander = item as Expander;

                if (expander != null)
                {
                    expander.Expanded += expander_Expanded;
                }
            }
        }

        private void expander_Expanded(object sender, RoutedEventArgs e)
        {
            foreach (var item in Items)
            {
                Expander expander = item as Expander;

                // The sender is skipped so the Expander just opened stays open. Setting IsExpanded
                // to false raises Collapsed, not Expanded, so this handler does not re-enter.
                if (expander != null && expander != sender)
                {
                    expander.IsExpanded = false;
                }
            }
        }
    }
}
