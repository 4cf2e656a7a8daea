/*
 * Shows a fixed dialog with a marquee bar and a description, and polls a shared AutoResetEvent
 * every 100 ms on the UI thread, closing once another thread signals it.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace SC.Server.Setup.CustomAction
{
  public class FrmProgress : Form
  {
    private readonly AutoResetEvent waitHandle;
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

    public FrmProgress(AutoResetEvent waitHandle, string title, string description)
    {
      this.waitHandle = waitHandle;
      Text = title;
      Height = 120;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      // With no control box, the user cannot close the dialog, so only a signal closes it.
      ControlBox = false;
      StartPosition = FormStartPosition.CenterScreen;
      Controls.Add(new ProgressBar { Style = ProgressBarStyle.Marquee, Dock = DockStyle.Bottom });
      Controls.Add(new Label { Text = description, Dock = DockStyle.Fill });
      timer.Interval = 100;
      timer.Tick += Timer_Tick;
      timer.Start();
    }

    private void Timer_Tick(object sender, EventArgs e)
    {
      // A zero timeout checks without blocking the UI thread, and a successful wait resets the
      // event, using up the signal.
      if (waitHandle.WaitOne(0))
      {
        timer.Stop();
        Close();
      }
    }
  }
}
