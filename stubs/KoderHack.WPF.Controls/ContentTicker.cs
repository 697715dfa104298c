/*
 * Replacement for the ticker control that ScrollingBanner.xaml uses: Start moves the content at a
 * steady speed from just past the right edge until it has left through the left edge, then raises
 * ScrollComplete; Stop halts it and puts the content back. The content sits on a clipping Canvas,
 * so it keeps its whole width however narrow the control is.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace KoderHack.WPF.Controls
{
    public class ContentTicker : ContentControl
    {
        private const double PixelsPerSecond = 100;
        private const string ContentPartName = "PART_Content";

        private DoubleAnimation _scroll;

        public ContentTicker()
        {
            var canvas = new FrameworkElementFactory(typeof(Canvas));
            canvas.SetValue(ClipToBoundsProperty, true);
            canvas.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter), ContentPartName));
            Template = new ControlTemplate(typeof(ContentTicker)) { VisualTree = canvas };
        }

        public event EventHandler ScrollComplete;

        public void Start()
        {
            var presenter = FindContentPart();
            if (presenter == null) return;

            // The content may have changed since the last layout pass, so it is measured now.
            var content = Content as UIElement ?? presenter;
            content.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var contentWidth = content.DesiredSize.Width;

            var scroll = new DoubleAnimation(ActualWidth, -contentWidth,
                TimeSpan.FromSeconds((ActualWidth + contentWidth) / PixelsPerSecond));
            scroll.Completed += (sender, e) =>
            {
                // A scroll that Stop has replaced or removed does not count as complete.
                if (_scroll != scroll) return;
                var handler = ScrollComplete;
                if (handler != null) handler(this, EventArgs.Empty);
            };
            _scroll = scroll;
            presenter.BeginAnimation(Canvas.LeftProperty, scroll);
        }

        public void Stop()
        {
            _scroll = null;
            var presenter = FindContentPart();
            if (presenter != null) presenter.BeginAnimation(Canvas.LeftProperty, null);
        }

        private FrameworkElement FindContentPart()
        {
            ApplyTemplate();
            return Template.FindName(ContentPartName, this) as FrameworkElement;
        }
    }
}
