/*
 * Extends the Avalonia Button with three styled properties, an icon geometry plus a tooltip header
 * and text, for styles or templates to bind to; it adds no behavior of its own.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Styling;

namespace DorneRex.Controls
{
    public class ToolbarButton : Button
    {
        /// <summary>
        /// The wrapper only calls GetValue and SetValue, so styled or bound values show through it.
        /// </summary>
        public static readonly StyledProperty<StreamGeometry> IconProperty = AvaloniaProperty.Register<ToolbarButton, StreamGeometry>("Icon");

        public StreamGeometry Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// No default is given, so header and text read null until set.
        /// </summary>
        public static readonly StyledProperty<string> ToolTipHeaderProperty = AvaloniaProperty.Register<ToolbarButton, string>("ToolTipHeader");

        public string ToolTipHeader
        {
            get { return GetValue(ToolTipHeaderProperty); }
            set { SetValue(ToolTipHeaderProperty, value); }
        }

        public static readonly StyledProperty<string> ToolTipTextProperty = AvaloniaProperty.Register<ToolbarButton, string>("ToolTipText");

        public string ToolTipText
        {
            get { return GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }
    }
}
