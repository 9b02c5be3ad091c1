/*
 * Shows total processor usage by reading a PerformanceCounter every second from a DispatcherTimer
 * into a bar and a rounded text. If the counter cannot be created, the timer is never started, so
 * 사용률갱신 only runs with a live counter.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using FirstFloor.ModernUI.Windows.Controls;

namespace FirstFloor.ModernUI.App.Widget.cpu
{
    /// <summary>
    /// 전체 프로세서 사용률을 1초마다 보여준다
    /// </summary>
    public partial class cpu_main : Window
    {
        PerformanceCounter cpu;
        DispatcherTimer timer;

        public cpu_main()
        {
            InitializeComponent();
            Void.winPosition(this, close, topmenu);

            // Registered before the try, so it also runs after the early return. The null checks
            // cover that path.
            Closed += (s, e) =>
            {
                if (timer != null) timer.Stop();
                if (cpu != null) cpu.Dispose();
            };

            try
            {
                cpu = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                cpu.NextValue();    //첫 값은 항상 0이라 미리 한번 읽어둔다
            }
            catch (Exception e)
            {
                cpu = null;
                사용률글.Text = "측정불가";
                ModernDialog.ShowMessage(e.Message, "CPU모니터", MessageBoxButton.OK);
                return;
            }

            timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += (s, e) => 사용률갱신();
            timer.Start();
        }

        void 사용률갱신()
        {
            float 사용률 = cpu.NextValue();
            사용률바.Value = 사용률;
            // The format rounds to a whole number: 37.6 shows as "38 %".
            사용률글.Text = string.Format("{0:0} %", 사용률);
        }
    }
}
