/*
 * Runs an SMTP server as a child process on a free loopback port and gathers its output lines into
 * a buffer under a lock. The constructor returns only once the port accepts a TCP connection.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Polaris.Tests
{
	// Debian's aiosmtpd on a free port of 127.0.0.1; it prints every message it receives.
	public sealed class TestSmtpServer : IDisposable
	{
		public readonly int Port = FreePort();
		readonly StringBuilder _Output = new StringBuilder();
		readonly Process _Process;

		public TestSmtpServer()
		{
			ProcessStartInfo s = new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:" + Port) { UseShellExecute = false, RedirectStandardOutput = true };
			_Process = Process.Start(s);
			_Process.OutputDataReceived += (sender, e) => { lock (_Output) _Output.AppendLine(e.Data); };
			_Process.BeginOutputReadLine();
			// Up to 100 failed connects, 100 ms apart, about 10 s in all; after that the
			// SocketException propagates.
			for (int i = 0; ; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", Port).Close();
					return;
				}
				catch (SocketException) when (i < 100)
				{
					Thread.Sleep(100);
				}
			}
		}

		public static int FreePort()
		{
			// Port 0 lets the system pick an unused port, which is read back before the listener
			// is released.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		// What the server printed once the message in progress is complete.
		public string Messages()
		{
			// Polls for about 5 s for the end marker, then returns whatever has been printed so
			// far.
			for (int i = 0; i < 50; i++)
			{
				lock (_Output)
				{
					string output = _Output.ToString();
					if (output.Contains("------------ END MESSAGE ------------"))
					{
						return output;
					}
				}
				Thread.Sleep(100);
			}
			lock (_Output) return _Output.ToString();
		}

		public void Dispose()
		{
			_Process.Kill();
			_Process.WaitForExit();
			_Process.Dispose();
		}
	}
}
