using OMENOverlayLib.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace OverlayExample
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // The control window comes first, so it is the main window and closing it ends the program.
            var app = new Application { ShutdownMode = ShutdownMode.OnMainWindowClose };
            var buttons = new StackPanel();
            var control = new Window { Title = "Overlay control", Content = buttons, SizeToContent = SizeToContent.WidthAndHeight };
            OverlayWindowManager manager = OverlayWindowManager.Instance!;
            manager.OverlayWindowClosed += (widget, window) => Console.WriteLine($"Closed: {widget.ID}");

            var fps = new OverlayWidget("FPS") { Content = new TextBlock { Text = "FPS 144", FontSize = 24, Margin = new Thickness(8) } };
            var clock = new OverlayWidget("Clock") { Content = new TextBlock { Text = DateTime.Now.ToShortTimeString(), FontSize = 24, Margin = new Thickness(8) } };
            manager.ActiveAllWidgets();
            manager.ShowWidget(fps, 0.5, 0, 255, 255, 0);
            manager.ShowWidget(clock, 0.5, 0, 255, 255, 0)!.Top = 80;

            AddButton(buttons, "Activate", manager.ActiveAllWidgets);
            AddButton(buttons, "Deactivate", manager.DeactiveAllWidgets);
            AddButton(buttons, "Fainter, cyan text", () => manager.UpdateTransparencyAndColor(0.8, 0.3, 0, 255, 255));
            AddButton(buttons, "Close FPS", () => manager.CloseWidget(fps));
            app.Run(control);
        }

        private static void AddButton(StackPanel panel, string text, Action click)
        {
            var button = new Button { Content = text, Margin = new Thickness(4) };
            button.Click += (sender, e) => click();
            panel.Children.Add(button);
        }
    }
}
