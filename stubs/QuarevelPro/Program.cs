// Plain stand-in for the Quarevel Pro program, a whole HDR application that can't be had here. It answers
// the automation client's commands on its standard input and output, keeps the settings it is sent, and at
// the wait for the save event plays the user's part with a message box. Saving copies the first source file
// to the output file name, a plain stand-in for the tone mapping.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Quarevel
{
    static class Program
    {
        static void Main()
        {
            var settings = new Dictionary<string, string>();
            var files = new List<string>();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] fields = line.Split('\t');
                switch (fields[0])
                {
                    case "Set":
                        settings[fields[1]] = fields[2];
                        Console.WriteLine("OK");
                        break;
                    case "ToneMap":
                        files = fields.Skip(1).ToList();
                        Console.WriteLine("OK");
                        break;
                    case "WaitEvent":
                        var choice = MessageBox.Show(string.Format("Save the HDR image of {0} photos as {1}?", files.Count, settings["OutputFileName"]),
                            "Quarevel Pro", MessageBoxButtons.OKCancel);
                        if (choice == DialogResult.OK)
                        {
                            File.Copy(files[0], settings["OutputFileName"], true);
                            Console.WriteLine(fields[2]);
                        }
                        else
                        {
                            Console.WriteLine("CANCEL");
                        }
                        break;
                    case "Quit":
                        return;
                    default:
                        Console.WriteLine("Unknown command " + fields[0]);
                        break;
                }
            }
        }
    }
}
