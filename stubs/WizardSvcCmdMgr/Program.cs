// Stand-in for WizardSvcCmdMgr.exe, the service command manager that the wizard starts elevated
// with /AUTORUN. It only reports its arguments.
using System;

static class Program
{
    static int Main(string[] args)
    {
        Console.WriteLine("WizardSvcCmdMgr " + string.Join(" ", args));
        return 0;
    }
}
