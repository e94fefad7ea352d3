// Stands in for the recorder device: the settings the stand-in recorder starts with.
using System;

namespace Recorder
{
    public class RecorderSettings
    {
        public string IPAddress { get; set; } = "127.0.0.2";

        /// <summary>
        /// The HTTP port of every endpoint; 0 picks a free one.
        /// </summary>
        public int Port { get; set; } = 4949;

        public string Username { get; set; } = "admin";

        public string Password { get; set; } = "secret";

        public string CoreVersion { get; set; } = "2.1.0";

        public string EvoVersion { get; set; } = "2.3.0.0";

        public bool NoEvo { get; set; }

        /// <summary>
        /// Reads --ip, --port, --username, --password, --core-version, --evo-version and --no-evo.
        /// </summary>
        public static RecorderSettings Parse(string[] args)
        {
            var settings = new RecorderSettings();
            for (var i = 0; i < args.Length; i++)
            {
                if (args[i] == "--no-evo")
                {
                    settings.NoEvo = true;
                    continue;
                }
                if (i + 1 >= args.Length)
                {
                    throw new ArgumentException("Usage: [--ip 127.0.0.2] [--port 4949] [--username U] [--password P] [--core-version 2.1.0] [--evo-version 2.3.0.0 | --no-evo]");
                }
                var value = args[++i];
                switch (args[i - 1])
                {
                    case "--ip": settings.IPAddress = System.Net.IPAddress.Parse(value).ToString(); break;
                    case "--port": settings.Port = int.Parse(value); break;
                    case "--username": settings.Username = value; break;
                    case "--password": settings.Password = value; break;
                    case "--core-version": settings.CoreVersion = Version.Parse(value).ToString(); break;
                    case "--evo-version": settings.EvoVersion = Version.Parse(value).ToString(); break;
                    default: throw new ArgumentException("Unknown option " + args[i - 1]);
                }
            }
            return settings;
        }
    }
}
