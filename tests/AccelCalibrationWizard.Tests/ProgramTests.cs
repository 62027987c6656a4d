using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using AccelCalibrationWizard;
using Xunit;

/// <summary>Starts of the program, through its entry point as a user would start it.</summary>
public class ProgramTests
{
    /// <summary>
    /// Message boxes become a plain string. The wizard becomes an anonymous object, which the tests
    /// read through dynamic; that works because the type is internal to this same assembly.
    /// </summary>
    static object StartPage(Form f)
    {
        var wizard = f as CalibrationForm;
        if (wizard == null)
            return "box: " + f.Text;
        ctlCalibrationPage page = Wizard.Shown(wizard);
        return new
        {
            wizard.Text,
            page.PageDetail.PageId,
            Title = Wizard.Part<Label>(page, "lblTitle").Text,
            Instructions = Wizard.Part<Label>(page, "txtInstructions").Text,
            Button = Wizard.Part<Button>(page, "btnNext").Text,
            Photo = Wizard.Part<PictureBox>(page, "pbInstructionPhoto").BackgroundImage.Size,
        };
    }

    [Fact]
    public void WithoutArgumentsTheWizardOpensOnItsStartPage()
    {
        Wizard.Device("");
        var seen = new List<object>();
        Assert.Equal(0, Wizard.RunMain(seen, StartPage));
        dynamic start = Assert.Single(seen);
        Assert.Equal("Accelerometer Calibration Wizard", start.Text);
        Assert.Equal("start_page", start.PageId);
        Assert.Equal("Calibrate the accelerometer", start.Title);
        // Splitting on blank lines must give five paragraphs of instructions.
        Assert.Equal(5, ((string)start.Instructions).Split(new[] { Environment.NewLine + Environment.NewLine }, StringSplitOptions.None).Length);
        Assert.Equal("Start", start.Button);
        Assert.Equal(new Size(16, 16), start.Photo);
    }

    [Fact]
    public void ASystemNameOpensTheWizardOnlyWithADevice()
    {
        Wizard.Device("");
        var seen = new List<object>();
        Assert.Equal(0, Wizard.RunMain(seen, StartPage, "PC42"));
        Assert.Equal("start_page", ((dynamic)Assert.Single(seen)).PageId);

        Wizard.NoDevice();
        seen.Clear();
        // Without a device, the system name gives a single message box instead of the wizard, and
        // still exit code 0.
        Assert.Equal(0, Wizard.RunMain(seen, StartPage, "PC42"));
        Assert.Equal("box: Accelerometer Calibration Wizard", Assert.Single(seen));
    }

    [Fact]
    public void AutorunEndsAtOnceWithoutADeviceOrWhenCalibrated()
    {
        var seen = new List<object>();
        Wizard.NoDevice();
        // Neither autorun case opens any window, so seen stays empty across both runs.
        Assert.Equal(0, Wizard.RunMain(seen, StartPage, "/AUTORUN"));
        Wizard.Device("XYZ");
        Assert.Equal(0, Wizard.RunMain(seen, StartPage, "/AUTORUN"));
        Assert.Empty(seen);
    }

    [Fact]
    public void AutorunWaitsForIdleThenOpensWithTheNamedSystemsPhoto()
    {
        Wizard.Device("Z");
        // The photo path is built from the system name, and a 40 by 30 image is saved there, so
        // the shown size proves that file was loaded.
        string photo = Application.StartupPath + "\\Photos\\PC42axes_small.jpg";
        new Bitmap(40, 30).Save(photo, ImageFormat.Jpeg);
        try
        {
            var seen = new List<object>();
            Assert.Equal(0, Wizard.RunMain(seen, StartPage, "/AUTORUN", "PC42"));
            Assert.Equal(new Size(40, 30), ((dynamic)Assert.Single(seen)).Photo);

            // A photo that is no image stops the start, and the user is told.
            File.WriteAllText(photo, "");
            seen.Clear();
            // The same file, emptied, makes the start end with 1 after one box.
            Assert.Equal(1, Wizard.RunMain(seen, StartPage, "PC42"));
            Assert.Equal("box: Accelerometer Calibration Wizard", Assert.Single(seen));
        }
        finally
        {
            File.Delete(photo);
        }
    }

    [Fact]
    public void ASecondStartEndsWithOne()
    {
        // The README's start: the service stand-in, run by the runtime under its own name.
        string start = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlwaysAwareSvc");
        Wizard.NoDevice();
        using (Process first = Process.Start(new ProcessStartInfo(start, "\"" + start + ".exe\"") { UseShellExecute = false }))
        {
            try
            {
                // The pause lets the first instance get going. With no device, its windows stay
                // open, since nothing in that process closes them, and it runs until killed.
                System.Threading.Thread.Sleep(3000);
                using (Process second = Process.Start(new ProcessStartInfo(start, "\"" + start + ".exe\" PC42") { UseShellExecute = false }))
                {
                    Assert.True(second.WaitForExit(30000));
                    Assert.Equal(1, second.ExitCode);
                }
                Assert.False(first.HasExited);
            }
            finally
            {
                first.Kill();
            }
        }
    }

    [Theory]
    [InlineData(null, -1)]
    [InlineData("ZX", 0)]
    [InlineData("XYZ", 1)]
    public void CalibrationStatusTellsMissingNotCalibratedAndCalibrated(string calibrated, int status)
    {
        // Null means no device and gives -1, a partly calibrated ZX gives 0, and XYZ gives 1.
        if (calibrated == null)
            Wizard.NoDevice();
        else
            Wizard.Device(calibrated);
        Assert.Equal(status, CalibrationManager.GetCalibrationStatus());
    }
}
