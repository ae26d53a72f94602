using System.Windows.Controls;

namespace OMENOverlayLib.Models
{
    public class OverlayWidget : UserControl
    {
        public string ID { get; private set; }

        /// <summary>
        /// ID keys the widget in OverlayWindowManager. The plugin puts what it shows into Content.
        /// </summary>
        public OverlayWidget(string id)
        {
            ID = id;
        }
    }
}
