/*
 * Keeps one registry of overlay windows keyed by widget ID and switches it between active, where
 * unlocked windows are shown topmost, and inactive, where they are hidden and a 3-second timer
 * keeps locked windows on top. Each window's stopwatch times its on-screen period, and when an
 * unlocked window is hidden or a timed window closes, the whole seconds are sent over a pipe as an
 * OverlayGAArgs message.
 */
using IXVEVO.Omen.Core.Common.PipeUtility;
using OMENOverlayLib.Utilities;
using OMENOverlayLib.Views;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace OMENOverlayLib.Models
{
    public class OverlayWindowManager
    {
        public delegate void OverlayWindowClosedHandler(OverlayWidget plugin, Window window);


        /// <summary>
        /// Keyed by OverlayWidget.ID; entries are added in ShowWidget and removed only in
        /// OnCloseWidgetEvent, so each ID maps to at most one window.
        /// </summary>
        private Dictionary<string, OverlayWindow> _widgets;

        /// <summary>
        /// Starts false, so windows registered before the first ActiveAllWidgets call are created
        /// but not shown.
        /// </summary>
        private bool _isActived = false;
        private static OverlayWindowManager? _instance = null;

        private OverlayWindowManager()
        {
            _widgets = new Dictionary<string, OverlayWindow>();
            // The timer is only configured here; it runs from DeactiveAllWidgets until the next
            // ActiveAllWidgets.
            _timerPinWidgets.Interval = TimeSpan.FromMilliseconds(3000);
            _timerPinWidgets.Tick += _timerPinWidgets_Tick;

            if (_pipeOverlaySelector_GA == null)
            {
                // The pipe name ends with the current process's session ID, so each Windows
                // session uses its own pipe.
                _pipeOverlaySelector_GA = new PipeClientV3($"IXVEVO.Omen.Overlay.BG.GA{Process.GetCurrentProcess().SessionId}");
            }
        }
        private PipeClient? _pipeOverlaySelector_GA = null;

        private DispatcherTimer _timerPinWidgets = new DispatcherTimer();
        public event OverlayWindowClosedHandler? OverlayWindowClosed;
        public static OverlayWindowManager? Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new OverlayWindowManager();
                }
                return _instance;
            }
        }

        public bool IsActived
        {
            get => _isActived;
        }

        public Window? ShowWidget(OverlayWidget? widget, double bgTrans, double txtTrans, int txtColorR, int txtColorG, int txtColorB)
        {
            if (widget == null)
            {
                return null;
            }
            // A duplicate ID returns null and leaves the existing window untouched.
            if (_widgets.ContainsKey(widget.ID) == true)
            {
                return null;
            }

            OverlayWindow w = new OverlayWindow(widget);
            w.Closed += OnCloseWidgetEvent;
            // Settings are applied whether or not the window is shown now, so a window shown later
            // by ShowAllWidgets already carries them.
            w.OnBackgroundTransparencyChanged(bgTrans);
            w.OnTextTransparencyChanged(txtTrans);
            w.OnTextColorChanged(txtColorR, txtColorG, txtColorB);
            if (IsActived == true)
            {
                w.Show();
                // Showing first gives the window a handle to pass to ShowInactiveTopmost; the
                // stopwatch then times this on-screen period.
                WindowHelper.ShowInactiveTopmost(new WindowInteropHelper(w).Handle);
                w.stopwatchGA.Restart();
            }
            _widgets.Add(widget.ID, w);
            return w;

        }

        public void CloseWidget(OverlayWidget? widget)
        {
            if (widget == null)
            {
                return;
            }
            if (_widgets.ContainsKey(widget.ID) == true)
            {
                // Only a visible window is closed here; its dictionary entry is removed by
                // OnCloseWidgetEvent once Closed fires.
                if (_widgets[widget.ID].IsVisible == true)
                {
                    _widgets[widget.ID].Close();
                }
            }
        }

        public bool IsClickInWidget(int x, int y)
        {
            foreach (var widget in _widgets)
            {
                if (widget.Value.IsVisible == false)
                {
                    continue;
                }
                WindowHelper.RECT rect = WindowHelper.GetWindowRect(new WindowInteropHelper(widget.Value).Handle);
                // Edges are inclusive: with Left 100 and Right 300, x = 300 counts as inside.
                if (x >= rect.Left && x <= rect.Right && y >= rect.Top && y <= rect.Bottom)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsWidgetShown(OverlayWidget widget)
        {
            // True for any registered ID, including a window created while inactive that has not
            // been shown yet.
            return _widgets.ContainsKey(widget.ID);
        }

        public void ActiveAllWidgets()
        {
            foreach (var widgetPair in _widgets)
            {
                // Windows are notified before ShowAllWidgets runs, and the pin timer is stopped
                // afterwards, so locked windows are re-pinned only while inactive.
                widgetPair.Value.OnActivedEvent();
            }
            ShowAllWidgets();
            _isActived = true;
            _timerPinWidgets.Stop();
        }

        public void DeactiveAllWidgets()
        {
            foreach (var widgetPair in _widgets)
            {
                widgetPair.Value.OnDeactivedEvent();
            }
            HideAllWidgets();
            _isActived = false;
            // From here locked windows are re-pinned every 3 seconds until ActiveAllWidgets stops
            // the timer.
            _timerPinWidgets.Start();
        }

        public void UpdateTransparencyAndColor(double bgTrans, double txtTrans, int txtColorR, int txtColorG, int txtColorB)
        {
            foreach (var widgetPair in _widgets)
            {
                widgetPair.Value.OnBackgroundTransparencyChanged(bgTrans);
                widgetPair.Value.OnTextTransparencyChanged(txtTrans);
                widgetPair.Value.OnTextColorChanged(txtColorR, txtColorG, txtColorB);
            }
        }

        private void _timerPinWidgets_Tick(object? sender, EventArgs e)
        {
            ShowAllPinnedWidgets();
        }

        private void OnCloseWidgetEvent(object? sender, EventArgs e)
        {
            OverlayWindow? ow = sender as OverlayWindow;
            if (ow == null)
            {
                return;
            }

            // A sender whose ID is not registered still raises OverlayWindowClosed below.
            if (_widgets.ContainsKey(ow.Plugin.ID) == true)
            {
                _widgets.Remove(ow.Plugin.ID);
                // A running stopwatch means the window has been on screen since its last
                // ShowWidget or ShowAllWidgets, so that period is reported.
                if (ow.stopwatchGA.IsRunning == true)
                {
                    ow.stopwatchGA.Stop();
                    if (_pipeOverlaySelector_GA?.IsServerExist() == true)
                    {
                        // The send runs on the thread pool with no timeout and is not awaited, so
                        // the close handler does not wait for the pipe.
                        _ = Task.Run(async () => 
                        {
                            // Convert.ToInt64 rounds the seconds to the nearest whole number with
                            // ties to even: 12.6 s is sent as "13" and 12.5 s as "12". The
                            // stopwatch is already stopped, so reading it inside the task gives
                            // the final value.
                            OverlayGAArgs gaArgs = new OverlayGAArgs($"OverlayWidgetScreenTime_{ow.Plugin.ID}", Convert.ToInt64(ow.stopwatchGA.Elapsed.TotalSeconds).ToString());
                            PerseusRevMsg revMsg = new PerseusRevMsg { FuncType = (int)OverlayGA.FunctionOrderType.ShowGAInfo, SendParameter = gaArgs };
                            await _pipeOverlaySelector_GA.SendMsgAsync(revMsg, Timeout.Infinite).ConfigureAwait(false);
                        }).ConfigureAwait(false);
                    }
                }
            }
            OverlayWindowClosed?.Invoke(ow.Plugin, ow);
        }

        private void HideAllWidgets()
        {
            foreach (var widgetPair in _widgets)
            {
                // Locked widgets stay on screen and their stopwatches keep running.
                if (widgetPair.Value.IsLocked == false)
                {
                    WindowHelper.HideWindow(new WindowInteropHelper(widgetPair.Value).Handle);
                    if (widgetPair.Value.stopwatchGA.IsRunning == true)
                    {
                        widgetPair.Value.stopwatchGA.Stop();
                        if (_pipeOverlaySelector_GA?.IsServerExist() == true)
                        {
                            // Read here: a quick re-activation restarts the stopwatch before the task runs.
                            long seconds = Convert.ToInt64(widgetPair.Value.stopwatchGA.Elapsed.TotalSeconds);
                            _ = Task.Run(async () =>
                            {
                                OverlayGAArgs gaArgs = new OverlayGAArgs($"OverlayWidgetScreenTime_{widgetPair.Value.Plugin.ID}", seconds.ToString());
                                PerseusRevMsg revMsg = new PerseusRevMsg { FuncType = (int)OverlayGA.FunctionOrderType.ShowGAInfo, SendParameter = gaArgs };
                                await _pipeOverlaySelector_GA.SendMsgAsync(revMsg, Timeout.Infinite).ConfigureAwait(false);
                            }).ConfigureAwait(false);
                        }
                    }
                }
            }
        }

        private void ShowAllWidgets()
        {
            foreach (var widgetPair in _widgets)
            {
                if (widgetPair.Value.IsLocked == false)
                {
                    // Pinned widgets are skipped because they never left the screen. A window
                    // registered while the overlay was inactive has no handle until it is shown.
                    if (widgetPair.Value.IsVisible == false)
                    {
                        widgetPair.Value.Show();
                    }
                    WindowHelper.ShowInactiveTopmost(new WindowInteropHelper(widgetPair.Value).Handle);
                    // Restart zeroes the stopwatch, so each shown period is timed from this point;
                    // locked windows are not restarted here and keep their earlier count.
                    widgetPair.Value.stopwatchGA.Restart();
                }
            }
        }

        private void ShowAllPinnedWidgets()
        {
            foreach (var widgetPair in _widgets)
            {
                if (widgetPair.Value.IsLocked == true)
                {
                    WindowHelper.ShowInactiveTopmost(new WindowInteropHelper(widgetPair.Value).Handle);
                }
            }
        }
    }
}
