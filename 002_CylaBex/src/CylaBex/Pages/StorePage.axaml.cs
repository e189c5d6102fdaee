/*
 * Shows the placeholder store page by loading its markup; it has no logic of its own.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace CylaBex.Pages
{
    public class StorePage : UserControl
    {
        public StorePage()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
