/*
 * Starts the stub Ethnic service as a child dotnet process on a loopback port and kills it when
 * the fixture is disposed. The port comes from binding port 0 and releasing it, and the project
 * path from walking up from the output folder to the solution file. The process runs with
 * --no-build, so the stub must already be built, and the constructor waits up to a minute for "Now
 * listening". Every output line goes into Lines, where tests look for the stub's request log.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace GALREVAN.Dictionary.Ethnic.Client.Tests
{
    /// <summary>
    /// Runs the stand-in Ethnic service on a free loopback port while the tests run
    /// </summary>
    public class StandIn : IDisposable
    {
        private readonly Process process;

        public StandIn()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            this.BaseUrl = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
            listener.Stop();

            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "GALREVAN.Dictionary.Ethnic.Client.slnx")))
            {
                root = Path.GetDirectoryName(root);
            }

            var started = new TaskCompletionSource();
            var project = Path.Combine(root, "stubs", "EthnicService");
            this.process = new Process { StartInfo = new ProcessStartInfo("dotnet", $"run --no-build --project \"{project}\" -- --urls {this.BaseUrl}") { RedirectStandardOutput = true } };
            this.process.OutputDataReceived += (sender, e) =>
            {
                // A null Data arrives when the output stream closes; it is queued as an empty
                // line.
                this.Lines.Enqueue(e.Data ?? "");
                if (e.Data?.Contains("Now listening") == true)
                {
                    started.TrySetResult();
                }
            };
            this.process.Start();
            this.process.BeginOutputReadLine();
            if (!started.Task.Wait(TimeSpan.FromMinutes(1)))
            {
                // A constructor that throws yields no object to dispose, so the process is killed
                // here first.
                this.Dispose();
                throw new TimeoutException("The stand-in Ethnic service did not start");
            }
        }

        public string BaseUrl { get; }

        public ConcurrentQueue<string> Lines { get; } = new ConcurrentQueue<string>();

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, including the service started under dotnet
            // run.
            this.process.Kill(true);
        }
    }
}
