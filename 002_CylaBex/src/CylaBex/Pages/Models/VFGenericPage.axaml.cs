/*
 * Loads the page markup, then starts a repeating UI-thread timer that calls an overridable hook;
 * Dispose stops the timer and clears it, so later calls do nothing.
 */
using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using SolvoRio;
using ReactiveUI;
using Avalonia.ReactiveUI;

namespace CylaBex.Pages.Models
{
    public partial class VFGenericPage : UserControl
    {
        protected DispatcherTimer _timer;

        public VFGenericPage()
        {
            this.InitializeComponent();

            // At 32 ms the hook fires about 31 times a second.
            _timer = new DispatcherTimer(TimeSpan.FromMilliseconds(32), DispatcherPriority.Render, timer_callback);
            _timer.IsEnabled = true;
            _timer.Start();
        }

        /// <summary>
        /// Empty here, so a page that does not override it does no periodic work.
        /// </summary>
        protected virtual void timer_callback(object sender, EventArgs e)
        {
            
        }

        public virtual void Dispose()
        {
            if (_timer != null) {
                _timer.Stop();
                _timer.IsEnabled = false;
                _timer = null;
            }
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
