// Test fixture: the local web services (stubs/WebServer) on a free port with a temp copy of their
// data, and GAME_WEB_BASE pointing at them; stopped on dispose.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Sets up a fresh temp directory with a copy of the data files, reserves a free loopback port,
/// starts the server and blocks until it prints a line starting with "listening". The environment
/// variable is set only after that line appears. Dispose kills the process and then deletes the
/// directory.
/// </summary>
public sealed class WebServerFixture : IDisposable
{
    /// <summary>
    /// A new GUID per fixture keeps instances apart; the same directory is passed as --state and
    /// holds the data subfolder.
    /// </summary>
    readonly string m_dir = Path.Combine(Path.GetTempPath(), "web-test-" + Guid.NewGuid().ToString("N"));
    readonly Process m_process;

    public WebServerFixture()
    {
        string data = Path.Combine(m_dir, "data");
        Directory.CreateDirectory(data);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
            File.Copy(file, Path.Combine(data, Path.GetFileName(file)));

        // Port 0 makes the OS choose a free port; stopping the probe releases it for the server.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        string dll = Path.Combine(AppContext.BaseDirectory, "WebServer.dll");
        m_process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --port {port} --data \"{data}\" --state \"{m_dir}\"")
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
        });
        ManualResetEventSlim listening = new ManualResetEventSlim();
        // The handler is attached before BeginOutputReadLine, so no output line is missed.
        m_process.OutputDataReceived += (s, e) => { if (e.Data != null && e.Data.StartsWith("listening")) listening.Set(); };
        m_process.BeginOutputReadLine();
        if (!listening.Wait(TimeSpan.FromSeconds(30)))
            throw new InvalidOperationException("the web server did not start");
        Environment.SetEnvironmentVariable("GAME_WEB_BASE", "http://127.0.0.1:" + port);
    }

    /// <summary>What the version file answers from now on.</summary>
    public void SetVersion(string version)
    {
        // Overwrites the temp copy, never the build-output original.
        File.WriteAllText(Path.Combine(m_dir, "data", "version.txt"), version);
    }

    public void Dispose()
    {
        // InvalidOperationException is ignored, as when the process has already exited; the exit
        // wait is capped at 5 seconds.
        try { m_process.Kill(); m_process.WaitForExit(5000); } catch (InvalidOperationException) { }
        try { Directory.Delete(m_dir, true); } catch (IOException) { }
    }
}
