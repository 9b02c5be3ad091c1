/*
 * Runs an action once after a delay, using a DispatcherTimer on the calling thread's dispatcher.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Threading;

namespace FirstFloor.ModernUI.App
{
    #region ●────────── AfterDelay(x초 후 함수 실행) ──────────●
    public static class AfterDelay
    {
        public static void invoke(double delay_seconds, Action func)
        {
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(delay_seconds);
            timer.Start();
            // The handler stops the timer on its first tick, so func runs only once, on the
            // dispatcher thread that created the timer.
            timer.Tick += (s, e) => { timer.Stop(); func(); timer = null; };
        }
    }
    #endregion ●─────────── AfterDelay 끝 ────────────●
}
