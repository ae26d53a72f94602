using OMENOverlayLib.Models;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

namespace OMENOverlayLib.Views
{
    public partial class OverlayWindow : Window
    {
        /// <summary>
        /// Runs while the widget is on screen; OverlayWindowManager restarts, stops and reads it.
        /// </summary>
        public Stopwatch stopwatchGA = new Stopwatch();

        private Color _textColor = Colors.White;

        public OverlayWindow(OverlayWidget plugin)
        {
            InitializeComponent();
            Plugin = plugin;
            host.Content = plugin;
        }

        public OverlayWidget Plugin { get; private set; }

        /// <summary>
        /// True while the user has pinned the widget with the pin toggle.
        /// </summary>
        public bool IsLocked
        {
            get => pin.IsChecked == true;
        }

        public void OnActivedEvent()
        {
            pin.Visibility = Visibility.Visible;
        }

        public void OnDeactivedEvent()
        {
            pin.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 0 is opaque, 1 fully transparent.
        /// </summary>
        public void OnBackgroundTransparencyChanged(double trans)
        {
            Background = new SolidColorBrush(Color.FromArgb(ToAlpha(trans), 0, 0, 0));
        }

        public void OnTextTransparencyChanged(double trans)
        {
            _textColor.A = ToAlpha(trans);
            Foreground = new SolidColorBrush(_textColor);
        }

        public void OnTextColorChanged(int r, int g, int b)
        {
            _textColor = Color.FromArgb(_textColor.A, (byte)r, (byte)g, (byte)b);
            Foreground = new SolidColorBrush(_textColor);
        }

        protected override void OnClosed(EventArgs e)
        {
            // Lets go of the widget, so that a new window can host it.
            host.Content = null;
            base.OnClosed(e);
        }

        private static byte ToAlpha(double trans)
        {
            return (byte)Math.Round((1 - trans) * 255);
        }
    }
}
