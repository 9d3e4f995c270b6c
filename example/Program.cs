// The example host's start: runs the main form's message loop and reads typed commands. See README.md.
using System;
using System.Threading;
using System.Windows.Forms;
using MediaPortal.GUI.Library;

namespace ExampleHost
{
  public static class Program
  {
    [STAThread]
    public static int Main(string[] args)
    {
      if (args.Length != 1)
      {
        Console.WriteLine("usage: ExampleHost.exe DATA_FOLDER");
        return 1;
      }

      var form = new Form {Text = "MediaPortal example host", Width = 320, Height = 80};
      GUIGraphicsContext.form = form;
      var host = new Host(Console.Out);
      host.Start(args[0]);
      Console.WriteLine("commands: open ID, pick N, back, setup, quit");

      // Commands are read on a background thread, and each one runs on the form's thread through
      // Invoke, so Host is only touched from that thread. Being a background thread, it does not
      // keep the process alive.
      var commands = new Thread(() =>
        {
          string line;
          while (Prompt() && (line = Console.ReadLine()) != null && line.Trim() != "quit")
          {
            try
            {
              // Invoke rethrows an exception from the command on this thread, where it is printed
              // and the loop goes on.
              form.Invoke((MethodInvoker)(() => host.Execute(line)));
            }
            catch (Exception ex)
            {
              Console.WriteLine("error: {0}", ex.Message);
            }
          }
          form.Invoke((MethodInvoker)form.Close);
        }) {IsBackground = true};
      // Started on Load, when the form's handle exists, since Invoke needs that handle.
      form.Load += (sender, e) => commands.Start();
      Application.Run(form);
      return 0;
    }

    private static bool Prompt()
    {
      Console.Write("> ");
      return true;
    }
  }
}
