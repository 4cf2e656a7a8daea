/*
 * Runs the executable named on the command line with its window hidden, while a second thread
 * shows a progress dialog that holds a shared event. Main waits for the process, signals the
 * event, deletes the file and returns the exit code, or 1 if the arguments are invalid or
 * launching fails.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Security.Permissions;
using System.Security;
using System.Runtime.ExceptionServices;
using Microsoft.Win32;

namespace InstallIIS7
{
  internal class Program
  {
    /// <summary>
    /// Starts unsignaled and is set only in Main's finally block, so the dialog thread gets the
    /// signal even when running the process throws.
    /// </summary>
    private static AutoResetEvent sig = new AutoResetEvent(false);

    [STAThread]
    private static int Main(string[] args)
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);

      int iRetCode = 1;
      // Expects exactly three arguments: an existing file to run, then the dialog description,
      // then its title.
      if (args != null && args.Length == 3 && File.Exists(args[0]) && !string.IsNullOrEmpty(args[1]) && !string.IsNullOrEmpty(args[2]))
      {
        string filePath = args[0];
        try
        {
          Thread th = new Thread(ShowProgress);
          th.Start(new ProgressFormInfo
          {
            WaitHandler = sig,
            Title = args[2],
            Description = args[1],
          });

          Process proc = new Process();
          proc.StartInfo.FileName = filePath;
          proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
          proc.Start();
          proc.WaitForExit();

          iRetCode = proc.ExitCode;
          proc.Dispose();
        }
        catch (Exception)
        {
        }
        finally
        {
          // The event is set before the delete, so the dialog still gets its signal if File.Delete
          // throws.
          sig.Set();
          File.Delete(filePath);
        }
      }
      return iRetCode;
    }

    private static void ShowProgress(object state)
    {
      var info = (ProgressFormInfo)state;
      var frm = new SC.Server.Setup.CustomAction.FrmProgress(info.WaitHandler, info.Title, info.Description);
      frm.ShowDialog();
    }

    private class ProgressFormInfo
    {
      public AutoResetEvent WaitHandler { get; set; }
      public string Title { get; set; }
      public string Description { get; set; }
    }
  }
}
