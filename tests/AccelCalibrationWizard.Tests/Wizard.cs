using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AccelCalibrationWizard;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helpers: the device file, the program's entry point, and the wizard's pages and controls.
/// </summary>
static class Wizard
{
    public static string Device(string calibrated, string position = "x=0\ny=0\nz=1")
    {
        string path = Path.Combine(Path.GetTempPath(), "accel-device-test.txt");
        File.WriteAllText(path, "vid=8086\npid=101b\n" + position + "\ncalibrated=" + calibrated + "\ninsensitivity=0\nwake=10\n");
        Environment.SetEnvironmentVariable("HIDACCEL_DEVICE", path);
        return path;
    }

    public static void NoDevice()
    {
        Environment.SetEnvironmentVariable("HIDACCEL_DEVICE", null);
    }

    public static string Value(string device, string key)
    {
        return File.ReadAllLines(device).First(l => l.StartsWith(key + "=")).Substring(key.Length + 1);
    }

    public static void SetPosition(string device, double x, double y, double z)
    {
        var lines = File.ReadAllLines(device).Where(l => !"xyz".Contains(l[0]) || l[1] != '=');
        File.WriteAllLines(device, lines.Concat(new[] { "x=" + x, "y=" + y, "z=" + z }));
    }

    /// <summary>The program keeps one manager per process; each test starts from none.</summary>
    public static void NewManager()
    {
        typeof(CalibrationManager).GetField("moCM", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// Runs the program's entry point; every window it opens is looked at, then closed.
    /// </summary>
    public static int RunMain(List<object> seen, Func<Form, object> look, params string[] args)
    {
        using (CloseWindows(f => true, f => seen.Add(look(f))))
        {
            return (int)typeof(CalibrationForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }
    }

    /// <summary>Closes every window that matches, as a user would, while a message loop runs.</summary>
    public static IDisposable CloseWindows(Func<Form, bool> which, Action<Form> look)
    {
        var timer = new Timer { Interval = 300 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(which).ToList())
            {
                look(f);
                f.Close();
            }
        };
        timer.Start();
        return timer;
    }

    public static ctlCalibrationPage Page(CalibrationForm form, string pageId)
    {
        return form.Controls.OfType<ctlCalibrationPage>().Single(p => p.PageDetail.PageId == pageId);
    }

    public static ctlCalibrationPage Shown(CalibrationForm form)
    {
        return form.Controls.OfType<ctlCalibrationPage>().Single(p => p.PageDetail.PageVisible);
    }

    public static T Part<T>(ctlCalibrationPage page, string name) where T : Control
    {
        return (T)page.Controls.Find(name, true)[0];
    }

    public static void Next(CalibrationForm form)
    {
        Part<Button>(Shown(form), "btnNext").PerformClick();
    }
}
