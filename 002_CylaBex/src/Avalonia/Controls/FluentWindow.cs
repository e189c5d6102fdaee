/*
 * A reactive main window that extends its content into the title bar with acrylic blur. It mirrors
 * the maximized and fullscreen window states as style pseudo-classes. When the platform does not
 * extend into the decorations, it falls back to full system decorations and plain blur.
 */
using System;
using Avalonia.Controls.Primitives;
using Avalonia.Platform;
using Avalonia.Reactive;
using Avalonia.ReactiveUI;
using Avalonia.Styling;
using ReactiveUI;
using CylaBex.ViewModels;

namespace Avalonia.Controls
{
    public class FluentWindow : ReactiveWindow<MainWindowViewModel>
    {
        /// <summary>
        /// Reporting Window as the style key lets styles that target Window apply to this subclass.
        /// </summary>
        protected override Type StyleKeyOverride => typeof(Window);

        public FluentWindow()
        {
            ExtendClientAreaToDecorationsHint = true;
            // A value of -1 asks the platform for its default title-bar height.
            ExtendClientAreaTitleBarHeightHint = -1;
            TransparencyLevelHint = new[] { WindowTransparencyLevel.AcrylicBlur };

            this.GetObservable(WindowStateProperty).Subscribe(x =>
            {
                PseudoClasses.Set(":maximized", x == WindowState.Maximized);
                PseudoClasses.Set(":fullscreen", x == WindowState.FullScreen);
            });

            this.GetObservable(IsExtendedIntoWindowDecorationsProperty).Subscribe(x =>
            {
                if (!x)
                {
                    SystemDecorations = SystemDecorations.Full;
                    TransparencyLevelHint = new[] { WindowTransparencyLevel.Blur };
                }
            });
        }

        protected override void OnApplyTemplate(TemplateAppliedEventArgs e)
        {
            base.OnApplyTemplate(e);

            ExtendClientAreaChromeHints = ExtendClientAreaChromeHints.OSXThickTitleBar | ExtendClientAreaChromeHints.PreferSystemChrome;
        }
    }
}
