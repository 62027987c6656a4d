using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using AccelCalibrationWizard;
using Xunit;

/// <summary>The wizard's pages as the form joins them, with the test playing the service.</summary>
public class PageTests
{
    /// <summary>
    /// The cached manager is dropped before the form is built, so the form works against the device
    /// file this test just wrote and not one left by an earlier test.
    /// </summary>
    static CalibrationForm OpenWizard()
    {
        Wizard.NewManager();
        var form = new CalibrationForm("");
        form.Show();
        return form;
    }

    static EventWaitHandle ServiceEvent(string name, EventResetMode mode)
    {
        return new EventWaitHandle(false, mode, name);
    }

    [Fact]
    public void StartWaitsForTheServiceToStopThenShowsPositionOne()
    {
        Wizard.Device("");
        using (CalibrationForm form = OpenWizard())
        using (EventWaitHandle stopped = ServiceEvent("XLRSVC_STOP_EVT", EventResetMode.AutoReset))
        {
            // Setting the AutoReset stop event before Next lets the wizard's wait for the service
            // return at once.
            stopped.Set();
            Wizard.Next(form);
            Assert.Equal("position_page_1", Wizard.Shown(form).PageDetail.PageId);
        }
    }

    [Fact]
    public void StartKeepsWaitingForASlowServiceWhileTheCommandManagerRuns()
    {
        Wizard.Device("");
        // A copy of sleep under the command manager's name, running for 30 seconds, stands in for
        // a command manager that is still busy.
        string manager = Path.Combine(Path.GetTempPath(), "WizardSvcCmdMgr");
        File.Copy("/bin/sleep", manager, true);
        var boxes = new List<string>();
        using (CalibrationForm form = OpenWizard())
        using (EventWaitHandle stopped = ServiceEvent("XLRSVC_STOP_EVT", EventResetMode.AutoReset))
        using (System.Diagnostics.Process running = System.Diagnostics.Process.Start(manager, "30"))
        using (Wizard.CloseWindows(f => !(f is CalibrationForm), f => boxes.Add(f.Text)))
        {
            // The private wait timeout of the very manager the form uses is overwritten with 300.
            // The stop event only comes seven seconds later, yet Next must still reach position
            // one with no message box.
            typeof(CalibrationManager).GetField("XLRWAIT_TIMEOUT", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(CalibrationManager.GetCM(), 300);
            new Thread(() => { Thread.Sleep(7000); stopped.Set(); }).Start();
            Wizard.Next(form);
            running.Kill();
            Assert.Equal("position_page_1", Wizard.Shown(form).PageDetail.PageId);
        }
        Assert.Empty(boxes);
    }

    [Fact]
    public void StartWithoutADeviceWarnsAndStaysOnTheStartPage()
    {
        Wizard.NoDevice();
        var boxes = new List<string>();
        using (CalibrationForm form = OpenWizard())
        using (Wizard.CloseWindows(f => !(f is CalibrationForm), f => boxes.Add(f.Text)))
        {
            Wizard.Next(form);
            Assert.Equal("start_page", Wizard.Shown(form).PageDetail.PageId);
        }
        Assert.Equal(new[] { "Accelerometer Calibration Wizard" }, boxes);
    }

    [Fact]
    public void EachPositionPageCalibratesItsAxisOnlyInThatPosition()
    {
        // Gravity starts along x, with x=1 against y=0.2 and z=0.1, while the first page
        // calibrates z. So the first Next must fail, show the error and leave calibrated empty.
        string device = Wizard.Device("", "x=1\ny=0.2\nz=0.1");
        using (CalibrationForm form = OpenWizard())
        {
            // Jumping straight to position one skips the start page and its wait for the service
            // to stop.
            form.ActivatePage(Wizard.Page(form, "position_page_1").PageDetail);
            Wizard.Next(form);
            ctlCalibrationPage page = Wizard.Shown(form);
            Assert.Equal("position_page_1", page.PageDetail.PageId);
            Assert.True(Wizard.Part<Label>(page, "lblError").Visible);
            Assert.Equal("", Wizard.Value(device, "calibrated"));

            // Each position then puts gravity along the page's axis: z=1 for page one, x=-1 for
            // page two, since only the magnitude counts, and y=1 for page three. Axes are appended
            // in the order they are calibrated, giving ZXY.
            Wizard.SetPosition(device, 0, 0.1, 1);
            Wizard.Next(form);
            Assert.Equal("position_page_2", Wizard.Shown(form).PageDetail.PageId);
            Wizard.SetPosition(device, -1, 0, 0);
            Wizard.Next(form);
            Assert.Equal("position_page_3", Wizard.Shown(form).PageDetail.PageId);
            Wizard.SetPosition(device, 0, 1, 0);
            Wizard.Next(form);
            Assert.Equal("finish_page", Wizard.Shown(form).PageDetail.PageId);
            Assert.Equal("ZXY", Wizard.Value(device, "calibrated"));
        }
    }

    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int fd2);

    [Fact]
    public void FinishStoresTheSettingsStartsTheServiceAsksForTheRestartAndEnds()
    {
        string device = Wizard.Device("XYZ");
        EventWaitHandle started = ServiceEvent("XLRSVC_START_EVT", EventResetMode.ManualReset);
        EventWaitHandle exited = ServiceEvent("XLRSVC_EXIT_EVT", EventResetMode.ManualReset);
        // A named event that already exists in this process keeps its state, and its false initial
        // state is ignored. So both ManualReset events are cleared here, and a set left over from
        // an earlier run cannot pass the test.
        started.Reset();
        exited.Reset();
        string output = Path.GetTempFileName();
        var boxes = new List<string>();
        using (CalibrationForm form = OpenWizard())
        using (Wizard.CloseWindows(f => !(f is CalibrationForm), f => boxes.Add(f.Text)))
        {
            form.ActivatePage(Wizard.Page(form, "finish_page").PageDetail);
            // The restart request goes to standard output; it is caught in a file here.
            int stdout = dup(1);
            // The original descriptor 1 was saved by dup, so it can be put back once Next returns.
            using (var file = new FileStream(output, FileMode.Create))
            {
                dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
                Wizard.Next(form);
                dup2(stdout, 1);
            }
            Assert.False(form.Visible);
            // Finish ends the program's message loop; the quit it leaves would end the next test's.
            Application.DoEvents();
        }
        Assert.Empty(boxes);
        // The file was written with insensitivity 0 and wake 10, so both values here were stored
        // by the wizard.
        Assert.Equal("2", Wizard.Value(device, "insensitivity"));
        Assert.Equal("0", Wizard.Value(device, "wake"));
        Assert.True(started.WaitOne(0));
        Assert.True(exited.WaitOne(0));
        Assert.Equal("open shutdown -f -r -t 15", File.ReadAllText(output).Trim());
        File.Delete(output);
    }
}

/// <summary>Rules of the calibration manager that the pages rest on.</summary>
public class ManagerTests
{
    [Fact]
    public void OnlyTheUpperCaseAxisNamesAreKnown()
    {
        string device = Wizard.Device("XYZ", "x=0\ny=0\nz=1");
        Wizard.NewManager();
        CalibrationManager manager = CalibrationManager.GetCM();
        // Axis names are matched case-sensitively: Z is calibrated in the file, yet z and null
        // give false.
        Assert.True(manager.PositionCalibrated("Z"));
        Assert.False(manager.PositionCalibrated("z"));
        Assert.False(manager.PositionCalibrated(null));
        Wizard.Device("", "x=0\ny=0\nz=1");
        Assert.False(manager.CalibrateAxis("z"));
        Assert.False(manager.CalibrateAxis("W"));
        // The refused names wrote nothing. Z then succeeds because z=1 outweighs the zero x and y
        // readings.
        Assert.Equal("", Wizard.Value(device, "calibrated"));
        Assert.True(manager.CalibrateAxis("Z"));
    }

    [Fact]
    public void AZeroInsensitivityIsRaisedToTwoWhenTheDeviceOpens()
    {
        string device = Wizard.Device("");
        Wizard.NewManager();
        // Wizard.Device writes insensitivity=0, and creating the manager raises it to 2, both in
        // the manager's answer and in the file.
        Assert.Equal(2, CalibrationManager.GetCM().GetInsensitivity());
        Assert.Equal("2", Wizard.Value(device, "insensitivity"));
    }
}
