/*
 * Runs the updater assembly, the one holding UpdateParams, as a separate mono process against a
 * temporary install folder and patch folder under _Root. Each test gets its own instance and
 * _Root, and Dispose deletes it. MakePatch fills the patch and compiles a small relaunch program
 * into it, and Params encodes the install folder, that program, a conf file and a login. Tests
 * check the exit code, that the old files are gone and the patch is copied byte for byte, the log,
 * and the arguments the relaunched program received.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using RepClient.Utilitaires;
using Xunit;

namespace Polaris.Tests
{
	public class UpdateTests : IDisposable
	{
		readonly string _Root = Path.Combine(Path.GetTempPath(), "polaris-update-" + Guid.NewGuid().ToString("N"));
		readonly string _Install;
		readonly string _Patch;
		readonly string _Relaunched;

		public UpdateTests()
		{
			// The trailing slash matters: ExeFullFile and AssertUpdated append relative paths to
			// _Install by plain concatenation.
			_Install = Path.Combine(_Root, "install") + "/";
			_Patch = Path.Combine(_Root, "patch");
			_Relaunched = Path.Combine(_Root, "relaunched.txt");
			// A previous installation, old.dll and old/sub/x.txt, that a successful update must
			// remove.
			Directory.CreateDirectory(Path.Combine(_Install, "old", "sub"));
			File.WriteAllText(Path.Combine(_Install, "old.dll"), "old");
			File.WriteAllText(Path.Combine(_Install, "old", "sub", "x.txt"), "old");
			Directory.CreateDirectory(Path.Combine(_Patch, "lib", "deep"));
		}

		public void Dispose()
		{
			Directory.Delete(_Root, true);
		}

		// The program that update.exe starts again once the files are copied: it writes its arguments down.
		void MakePatch(int files)
		{
			// Even-numbered files go to the patch root and odd ones under lib. Counting d.txt and
			// relaunch.exe, MakePatch(12) leaves 14 files and MakePatch(4) leaves 6, the count the
			// fewer-than-ten test runs with.
			for (int i = 0; i < files; i++)
			{
				File.WriteAllText(Path.Combine(_Patch, i % 2 == 0 ? "" : "lib", "f" + i + ".txt"), "new " + i);
			}
			File.WriteAllText(Path.Combine(_Patch, "lib", "deep", "d.txt"), "deep");
			string source = Path.Combine(_Root, "relaunch.cs");
			File.WriteAllText(source, "class R { static void Main(string[] a) { System.IO.File.WriteAllText(\"" + _Relaunched + "\", string.Join(\"|\", a)); } }");
			// Compiled into the patch, so its copy lands at the install path that ExeFullFile
			// names.
			Run("mcs", "-out:" + Path.Combine(_Patch, "relaunch.exe") + " " + source, out _);
		}

		UpdateParams Params(UpdateParams.ExecutingMethod mode)
		{
			UpdateParams p = new UpdateParams();
			p.ExeMode = mode;
			p.WorkingDir = _Install;
			p.ExeFullFile = _Install + "relaunch.exe";
			p.ConfFile = "/etc/polaris.conf";
			p.Host = "db.local";
			p.User = "caisse";
			p.Password = "secret";
			p.ProcessId = int.MaxValue;
			p.Patches.Add(_Patch);
			return p;
		}

		/// <summary>
		/// Standard output is read to its end before waiting, so a full pipe cannot stall the
		/// child. The child must exit within 120 s.
		/// </summary>
		static int Run(string file, string args, out string output)
		{
			ProcessStartInfo s = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process p = Process.Start(s))
			{
				output = p.StandardOutput.ReadToEnd();
				Assert.True(p.WaitForExit(120000));
				return p.ExitCode;
			}
		}

		static int RunUpdate(string args, out string output)
		{
			return Run("mono", "\"" + typeof(UpdateParams).Assembly.Location + "\" " + args, out output);
		}

		/// <summary>
		/// Polls up to 300 times at 100 ms, about 30 s, since the relaunched program may write
		/// after the updater has exited. If the file is still missing, reading it throws.
		/// </summary>
		string Relaunched()
		{
			for (int i = 0; i < 300 && !File.Exists(_Relaunched); i++)
			{
				System.Threading.Thread.Sleep(100);
			}
			return File.ReadAllText(_Relaunched);
		}

		void AssertUpdated()
		{
			Assert.False(File.Exists(Path.Combine(_Install, "old.dll")));
			Assert.False(Directory.Exists(Path.Combine(_Install, "old")));
			foreach (string f in Directory.GetFiles(_Patch, "*", SearchOption.AllDirectories))
			{
				// Cutting off the patch prefix and its separator maps patch/lib/f1.txt to the
				// install's lib/f1.txt.
				Assert.Equal(File.ReadAllBytes(f), File.ReadAllBytes(_Install + f.Substring(_Patch.Length + 1)));
			}
			Assert.True(File.Exists(Path.Combine(_Install, "UPDATEBAT.BAT")));
		}

		[Fact]
		public void ConsoleModeReplacesTheInstallationAndRelaunchesWithItsConf()
		{
			MakePatch(12);
			Assert.Equal(0, RunUpdate(Params(UpdateParams.ExecutingMethod.Console).CreateParams(), out _));
			AssertUpdated();
			string log = File.ReadAllText(Path.Combine(_Install, "update-polaris.txt"));
			Assert.Contains("Copie des nouveaux fichiers...", log);
			Assert.Contains("Lancement effectué !", log);
			Assert.Equal("conf=/etc/polaris.conf", Relaunched());
		}

		[Fact]
		public void ArgFileFormIsTheSameUpdate()
		{
			MakePatch(12);
			string argfile = Params(UpdateParams.ExecutingMethod.Console).SaveIntoArgsFile();
			Assert.Equal(0, RunUpdate("argfile \"" + argfile + "\"", out _));
			AssertUpdated();
			Assert.Equal("conf=/etc/polaris.conf", Relaunched());
			string bat = File.ReadAllLines(Path.Combine(_Install, "UPDATEBAT.BAT"))[0];
			// Splitting on quotes, index 3 is the text inside the second quoted pair on the
			// batch's first line, which is read back as an args file.
			string batArgFile = bat.Split('"')[3];
			Assert.Equal(_Patch, UpdateParams.ReadFromArgsFile(batArgFile).Patches[0]);
		}

		[Fact]
		public void FrontEndModeShowsItsWindowThenRelaunchesWithTheLogin()
		{
			Assert.False(string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")), "run the tests under xvfb-run");
			MakePatch(12);
			Assert.Equal(0, RunUpdate(Params(UpdateParams.ExecutingMethod.FrontEnd).CreateParams(), out _));
			AssertUpdated();
			// Unlike in console mode, the relaunch receives the login; port=3000 is not among the
			// values Params sets.
			Assert.Equal("host=db.local|port=3000|user=caisse|pass=secret", Relaunched());
		}

		[Fact]
		public void ParametersThatDoNotDecodeEndTheProgram()
		{
			// Only the low 8 bits of an exit status survive on Linux, so -1 is compared as 255.
			Assert.Equal(-1 & 0xFF, RunUpdate("pas-du-base64", out string output) & 0xFF);
			Assert.Contains("Erreur à l'ouverture des paramètres de mise à jour", output);
		}

		[Fact]
		public void APatchOfFewerThanTenFilesCopiesNothing()
		{
			MakePatch(4);
			Assert.Equal(-1 & 0xFF, RunUpdate(Params(UpdateParams.ExecutingMethod.Console).CreateParams(), out _) & 0xFF);
			Assert.Contains("il n'y a pas acces de fichier", File.ReadAllText(Path.Combine(_Install, "update-polaris.txt")));
			Assert.True(File.Exists(Path.Combine(_Install, "old.dll")));
			Assert.False(File.Exists(Path.Combine(_Install, "f0.txt")));
			Assert.False(File.Exists(_Relaunched));
		}

		[Fact]
		public void ConsoleModeUpdatesTheFrontEndBeside_EvenWhenOneOfItsProcessesEndsBeforeItsKill()
		{
			// Two front ends ("Polaris"), each ending when the other is killed; in a PID namespace of their own, where update.exe kills only them.
			MakePatch(12);
			Directory.CreateDirectory(Path.Combine(_Root, "FrontEnd"));
			foreach (string d in new[] { "a", "b" })
			{
				Directory.CreateDirectory(Path.Combine(_Root, d));
				// Two copies of cat named Polaris are wired in a loop through the fifo f, so each
				// blocks reading from the other until one is killed. The sleep 1 gives them time
				// to start.
				File.Copy("/bin/cat", Path.Combine(_Root, d, "Polaris"));
			}
			string script = Path.Combine(_Root, "run.sh");
			File.WriteAllText(script, "cd " + _Root + "; mkfifo f; a/Polaris < f | b/Polaris > f & sleep 1; mono \"" + typeof(UpdateParams).Assembly.Location + "\" "
				+ Params(UpdateParams.ExecutingMethod.Console).CreateParams());
			// A new PID namespace with its own /proc, so the updater sees only the processes of
			// this script.
			Assert.Equal(0, Run("unshare", "-p -f --mount-proc bash " + script, out _));
			AssertUpdated();
			Assert.True(File.Exists(Path.Combine(_Root, "FrontEnd", "f0.txt")));
			Assert.Contains("Lancement effectué !", File.ReadAllText(Path.Combine(_Install, "update-polaris.txt")));
		}

		[Fact]
		public void RepConfigVarsAreTheZonePathsOfTheConfiguration()
		{
			string conf = Path.Combine(_Root, "rep.conf");
			File.WriteAllText(conf, "<Conf><Zone><ZonePath>/srv/a</ZonePath></Zone><Zone><ZonePath>/srv/b</ZonePath></Zone></Conf>");
			// Called by reflection on update.Program. The zone paths come back in document order,
			// and a missing file gives an empty array.
			Func<string, string[]> get = f => (string[])typeof(UpdateParams).Assembly.GetType("update.Program").GetMethod("GetRepConfigVars").Invoke(null, new object[] { f });
			Assert.Equal(new[] { "/srv/a", "/srv/b" }, get(conf));
			Assert.Empty(get(Path.Combine(_Root, "absent.conf")));
		}
	}
}
