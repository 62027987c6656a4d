// Stand-in for the AlwaysAware service, which holds the accelerometer while it runs and answers the
// wizard through three named events. Named events do not cross processes under Mono, so this runs
// the wizard inside its own process and plays the service from a background thread.
using System;
using System.IO;
using System.Threading;

static class Program
{
    static void Service()
    {
        var stop = new EventWaitHandle(false, EventResetMode.AutoReset, "XLRSVC_STOP_EVT");
        var start = new EventWaitHandle(false, EventResetMode.ManualReset, "XLRSVC_START_EVT");
        var exit = new EventWaitHandle(false, EventResetMode.ManualReset, "XLRSVC_EXIT_EVT");
        stop.Set();
        Console.WriteLine("AlwaysAwareSvc: stopped, the wizard holds the device");
        start.WaitOne();
        Console.WriteLine("AlwaysAwareSvc: calibration done, service started");
        exit.WaitOne();
        Console.WriteLine("AlwaysAwareSvc: the wizard has closed");
        GC.KeepAlive(stop); // the event lives only while a handle to it does
    }

    [STAThread]
    static int Main(string[] args)
    {
        new Thread(Service) { IsBackground = true }.Start();
        string wizard = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AccelCalibrationWizard.exe");
        return AppDomain.CurrentDomain.ExecuteAssembly(wizard, args);
    }
}
