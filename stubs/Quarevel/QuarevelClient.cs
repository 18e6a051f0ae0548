// Small working replacement for Quarevel Pro's automation client, the program maker's library, which can't
// be had here. It starts QuarevelPro.exe and talks to it over its standard input and output: a command a
// line, its fields separated by tabs, and an answer a line. Only the members that ObtaZo calls are here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace Quarevel
{
    public class QuarevelClient : IDisposable
    {
        private readonly Process process;
        private bool destructorSendsQuit;

        // The client id names the caller to the real program; the stand-in program needs none.
        public QuarevelClient(string clientId, string appFolder, string arguments)
        {
            try
            {
                process = Process.Start(new ProcessStartInfo(Path.GetFullPath(Path.Combine(appFolder, "QuarevelPro.exe")), arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                });
            }
            catch (Exception ex)
            {
                throw new HandleException(ex.Message);
            }
        }

        // Each command waits for its answer, so that answers and commands stay paired.
        public void DoSetCmd(string name, object value, bool wait)
        {
            Send("OK", "Set", name, value.ToString());
        }

        public void DoToneMapCmd(List<string> files, bool wait)
        {
            Send("OK", "ToneMap", string.Join("\t", files));
        }

        public void DoWaitEventCmd(string command, string eventName, bool wait)
        {
            Send(eventName, "WaitEvent", command, eventName);
        }

        public void SetDestructorSendsQuit(bool sendsQuit)
        {
            destructorSendsQuit = sendsQuit;
        }

        public void Dispose()
        {
            if (destructorSendsQuit && !process.HasExited)
            {
                process.StandardInput.WriteLine("Quit");
            }
            process.Dispose();
        }

        private void Send(string expectedAnswer, params string[] fields)
        {
            string answer;
            try
            {
                process.StandardInput.WriteLine(string.Join("\t", fields));
                answer = process.StandardOutput.ReadLine();
            }
            catch (IOException ex)
            {
                throw new HandleException(ex.Message);
            }
            if (answer == null)
            {
                throw new HandleException("Quarevel Pro stopped answering");
            }
            if (answer != expectedAnswer)
            {
                throw new CommandException(answer);
            }
        }
    }

    public class HandleException : Exception
    {
        public HandleException(string message) : base(message) { }
    }

    public class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }
}
