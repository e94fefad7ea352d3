// The example host, standing in for Android: it does Android's part for the installed app (a data
// folder of the app's own, the main looper, the [Application] class and the MainLauncher activity,
// through AndroidHost) and no more, then delivers one user action per line of standard input and
// prints the screen after each.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using Android.Host;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Printed at start and in the unknown-command error; each word here has a matching case in
        /// Run's switch.
        /// </summary>
        private const string Commands = "tap <id> | longpress <id> | doubletap <id> | type <id> <text> | clear <id> | check <id> | uncheck <id> | row <list> <n> | longrow <list> <n> | menu <item> | search <text> | answer <button> | date <yyyy-mm-dd> | swipe <n> [pager] | back | wait <ms> | quit";

        public static int Main(string[] args)
        {
            // The folder comes from the argument after --data, else a fixed folder under the
            // system temp path. For example, "--data ./d" gives the full path of ./d, while a
            // trailing "--data" with nothing after it falls back to the temp folder.
            var dataIndex = Array.IndexOf(args, "--data");
            var dataFolder = Path.GetFullPath(dataIndex >= 0 && dataIndex + 1 < args.Length ? args[dataIndex + 1] : Path.Combine(Path.GetTempPath(), "MelvaNor.Host"));
            // HOME, XDG_CONFIG_HOME and TMPDIR point inside the data folder, so folders that .NET
            // derives from these variables, such as the personal folder on Unix, land there for
            // this process.
            Environment.SetEnvironmentVariable("HOME", Path.Combine(dataFolder, "home"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dataFolder, "config"));
            Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(dataFolder, "tmp"));
            Console.WriteLine("Data folder: " + dataFolder);
            Console.WriteLine("Commands: " + Commands);

            // Standard input is read on another thread, so the main looper runs while a line is awaited.
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    lines.Add(line);
                // Once input ends, IsCompleted turns true as soon as the queued lines are taken,
                // which ends the main loop.
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            AndroidHost.Start();
            Console.Write(AndroidHost.Describe());
            while (!lines.IsCompleted)
            {
                if (!lines.TryTake(out var command))
                {
                    // With no line waiting, the looper runs for 50 ms so that posted work, such as
                    // activity launches and finishes, goes on between commands.
                    AndroidHost.RunFor(50);
                    continue;
                }
                // Blank lines are skipped without printing the screen again.
                if (command.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + command);
                if (command.Trim() == "quit")
                    break;
                try
                {
                    // A failing command is reported and the loop goes on. GetBaseException unwraps
                    // an exception thrown inside wrapped calls down to its innermost cause.
                    Run(command.Trim());
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error: " + ex.GetBaseException().Message);
                }
                Console.Write(AndroidHost.Describe());
            }
            // Reached after "quit" or at the end of standard input.
            AndroidHost.Stop();
            return 0;
        }

        private static void Run(string command)
        {
            // The first word picks the command and the rest is its argument. Two-argument commands
            // split the rest once more: "type name John Smith" gives the field "name" and the text
            // "John Smith", and "row list 2" picks row 2 of "list".
            var parts = command.Split(' ', 2);
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            var words = rest.Split(' ', 2);
            switch (parts[0])
            {
                case "tap": AndroidHost.Tap(rest); break;
                case "longpress": AndroidHost.LongPress(rest); break;
                case "doubletap": AndroidHost.DoubleTap(rest); break;
                case "type": AndroidHost.Type(words[0], words.Length > 1 ? words[1] : ""); break;
                case "clear": AndroidHost.Clear(rest); break;
                case "check": AndroidHost.Check(rest, true); break;
                case "uncheck": AndroidHost.Check(rest, false); break;
                // A missing or non-numeric row number throws here, and Main prints it as an error.
                case "row": AndroidHost.PickRow(words[0], int.Parse(words[1])); break;
                case "longrow": AndroidHost.LongPressRow(words[0], int.Parse(words[1])); break;
                case "menu": AndroidHost.ChooseMenuItem(rest); break;
                case "search": AndroidHost.Search(rest); break;
                case "answer": AndroidHost.AnswerDialog(rest); break;
                // Only the exact form yyyy-MM-dd parses, for example "date 2020-03-07".
                case "date": AndroidHost.PickDate(DateTime.ParseExact(rest, "yyyy-MM-dd", CultureInfo.InvariantCulture)); break;
                case "swipe": AndroidHost.SwipeTo(int.Parse(words[0]), words.Length > 1 ? words[1] : null); break;
                case "back": AndroidHost.Back(); break;
                case "wait": AndroidHost.RunFor(int.Parse(rest)); break;
                // Main's catch prints this message, the list of commands included.
                default: throw new ArgumentException("Unknown command; the commands: " + Commands);
            }
        }
    }
}
