/*
 * Replaces the files of an installed program with those from an update folder and restarts it.
 * Main reads UpdateParams from its arguments and sets up event-log logging. In front-end mode it
 * first checks a named shared memory map against overlapping runs, then shows FrontEndUpdate and
 * runs _DoUpdate on a worker thread; in other modes it calls _DoUpdate directly. _DoUpdate stops
 * the target process or service, clears the working directory with DeleteDossier, copies each file
 * through UpdateFile with MD5 checks, runs a bundled setup and relaunches the target. StopUpdate
 * records the code Main returns and closes the form when there is one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.ServiceProcess;
using RepClient.Utilitaires;
using System.Xml;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;

namespace update
{
	internal static class Program
	{
		/// <summary>
		/// Null until an event source is opened in Main; Logs also writes each message there once
		/// it is set.
		/// </summary>
		static System.Diagnostics.EventLog _EventLog = null;
		/// <summary>
		/// Set only in front-end mode; Logs and the copy loop test it to choose between updating
		/// the form and writing to console and file, and StopUpdate clears it.
		/// </summary>
		public static FrontEndUpdate feUpdate = null;
		/// <summary>
		/// Exit code of Main, changed only through StopUpdate.
		/// </summary>
		public static int ReturnValue = 0;
		/// <summary>
		/// _DoUpdate blocks on this before doing anything; the non-front-end path sets it just
		/// before its call.
		/// </summary>
		public static readonly AutoResetEvent GeneralSignal = new AutoResetEvent(false);
		public static UpdateParams Params;
		/// <summary>
		/// Named map shared with other processes; bytes 0 and 1 are the only ones read or written
		/// here.
		/// </summary>
		public static MemoryMappedFile MemoryMappedFile=null;

		/// <summary>
		/// Copies one file, given relative to FromPath, to the same relative place under ToPath.
		/// Returns true only when all five attempts failed; success, or a failure on a path
		/// containing "fonts", returns false after that attempt. On Unix, names starting with
		/// "mono." are skipped and return false.
		/// </summary>
		static bool UpdateFile(string Filename, string FromPath, string ToPath)
		{
			string rep = "";
			string filenameOnly;
			filenameOnly = Path.GetFileName(Filename);
			if(System.Environment.OSVersion.Platform == PlatformID.Unix)
			{
				if (filenameOnly.ToLower().StartsWith("mono."))
				{
					return false;
				}
			}
			// Splits off the relative folder: for "\bin\a.dll", filenameOnly is "a.dll" (5 chars),
			// 10 > 5, so rep is Substring(0, 4) = "\bin", which becomes ToPath\bin and is created
			// if missing.
			int l = filenameOnly.Length;
			if (Filename.Length > l)
			{
				rep = Filename.Substring(0, Filename.Length - l - 1);
			}

			if (rep != "")
			{
				rep = System.IO.Path.Combine(ToPath, rep.Trim('\\', '/'));
				if (!Directory.Exists(rep))
				{
					Directory.CreateDirectory(rep);
				}
			}

			// ret starts true only to enter the loop; each pass resets it and sets it again only
			// on a retryable failure, sleeping one second before the next try.
			bool ret = true;
			int nb = 0;
			while (ret && nb < 5)
			{
				nb++;
				ret = false;
				string filenameFrom = System.IO.Path.Combine(FromPath, Filename.Trim('\\', '/'));
				string filenameTo = System.IO.Path.Combine(ToPath, Filename.Trim('\\', '/'));

				Logs(String.Format("Copie de «{0}» vers «{1}» - Tentative n°{2}", filenameFrom, filenameTo, nb), false);
				try
				{
					// Comparing the hashes of source and copy turns a bad copy into an exception,
					// so it is retried like any other copy error.
					string hashf = Md5Hash.FormatHash(Md5Hash.Hash(filenameFrom), false);
					File.Copy(filenameFrom, filenameTo, true);
					string hasht = Md5Hash.FormatHash(Md5Hash.Hash(filenameTo), false);
					if(hasht!=hashf)
					{
						throw new Exception("La copie a échouée, MD5 non correct !!");
					}
				}
				catch (Exception ex)
				{
					Logs("ERR : " + ex.Message, true);
					// Failures on paths containing "fonts" are logged but neither retried nor
					// reported as failed.
					if (filenameTo.ToLower().IndexOf("fonts") < 0)
					{
						ret = true;
						Thread.Sleep(1000);
					}
				}
			}
			return ret;
		}

		static string GetLogFileName()
		{
			// WorkingDir is joined by plain concatenation, so it needs a trailing separator for
			// the log to land inside it.
			return Params.WorkingDir + "update-polaris.txt";
		}
		
		/// <summary>
		/// With a form, the text goes to its Step and to the event log only. Without one, it goes
		/// to the console, is appended with a timestamp to the log file, and goes to the event log;
		/// an error opening the file is swallowed and also skips the event-log write.
		/// </summary>
		static void Logs(string Txt, bool erreur = false)
		{
			if(feUpdate!=null)
			{
				feUpdate.Step=Txt;
				if(_EventLog!=null)
				{
					_EventLog.WriteEntry(Txt, erreur? System.Diagnostics.EventLogEntryType.Error : System.Diagnostics.EventLogEntryType.Information);
				}
			}
			else
			{
				System.Console.WriteLine(Txt);
				try
				{
					StreamWriter w = new StreamWriter(GetLogFileName(), true);
					try
					{
						w.WriteLine(DateTime.Now.ToString() + " - " + Txt);
						if (_EventLog != null)
						{
							_EventLog.WriteEntry(Txt, erreur ? System.Diagnostics.EventLogEntryType.Error : System.Diagnostics.EventLogEntryType.Information);
						}
					}
					finally
					{
						w.Flush();
						w.Close();
					}
				}
				catch
				{

				}
			}
		}

		[STAThread]
		static int Main(string[] args)
		{
			try
			{
				// Creating an event source needs administrator rights; the empty catch leaves
				// _EventLog null and logging then skips the event log.
				if (!EventLog.SourceExists("maj-Polaris"))
				{
					EventLog.CreateEventSource("maj-Polaris",
						 "PolarisService");
				}
				_EventLog = new System.Diagnostics.EventLog("PolarisService",
					 ".", "maj-Polaris");
			}
			catch
			{
			}

			try
			{
				// The toast is best-effort; any failure is only logged.
				new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder()
					.AddArgument("action", "viewConversation")
					.AddArgument("conversationId", 9813)
					.AddText("Mise à jour de Polaris en cours")
					.AddText("Fermer Polaris, s'il est ouvert en sauvegardant votre programme. Veuillez patienter quelques instants. Vous serez informés quand la mise à jour sera terminée. Ne pas arrêter la machine")
					.Show();
            }
            catch(Exception ex)
            {
				Logs(ex.ToString());
            }

			try
			{
				// Two forms: "argfile <path>" reads the encoded params from a file; otherwise the
				// first argument is the Base64 string itself. A missing argument or bad encoding
				// ends the run with -1.
				if (args[0] == "argfile")
				{
					Params = UpdateParams.ReadFromArgsFile(args[1]);
				}
				else
				{
					Params = UpdateParams.GetFrom(args[0]);
				}
			}
			catch (Exception ex)
			{
				Logs("Erreur à l'ouverture des paramètres de mise à jour : " + ex.Message, true);
				return -1;
			}

			if (Params.ExeMode == UpdateParams.ExecutingMethod.FrontEnd)
			{
				try
				{
					// Replaces the general event source with one for this mode.
					if (!EventLog.SourceExists("maj-FrondEnd"))
					{
						EventLog.CreateEventSource("maj-FrondEnd",
							 "PolarisService");
					}
					_EventLog = new System.Diagnostics.EventLog("PolarisService",
						 ".", "maj-FrondEnd");
					_EventLog.WriteEntry("Mise jour de Polaris FrondEnd");
				}
				catch
				{
				}

				try
				{
					//check si update non terminé
					MemoryMappedFile  =  MemoryMappedFile.OpenExisting("update_db_vega");
					byte iinc=0;
					using (MemoryMappedViewAccessor accessor = MemoryMappedFile.CreateViewAccessor())
					{
						accessor.Read(0x1, out iinc);
					}
					if (iinc == 0x2)
					{
						return -1;
					}

					using (MemoryMappedViewAccessor accessor = MemoryMappedFile.CreateViewAccessor())
					{
						byte inc = 0x1;
						accessor.Write(0x0, ref inc);
					}
					Thread.Sleep(3000);

					iinc=0;
					using (MemoryMappedViewAccessor accessor = MemoryMappedFile.CreateViewAccessor())
					{
						accessor.Read(0x1, out iinc);
					}
					if(iinc==0x2)
					{
						return -1;
					}
				}
				catch (FileNotFoundException)
				{
					MemoryMappedFile = MemoryMappedFile.CreateOrOpen("update_db_vega", 1024, MemoryMappedFileAccess.ReadWrite);
                }

				// Both flag bytes are zeroed before the update starts, whichever way the map was
				// obtained.
				using (MemoryMappedViewAccessor accessor = MemoryMappedFile.CreateViewAccessor())
				{
					byte inc = 0x0;
					accessor.Write(0x0, ref inc);
					accessor.Write(0x1, ref inc);
                }

				feUpdate = new FrontEndUpdate();
				// The update runs on its own thread so Application.Run keeps the form responsive;
				// Main returns once the form closes.
				new Thread(new ThreadStart(_DoUpdate)).Start();
				Application.Run(feUpdate);
			}
			else
			{
				try
				{
					if (!EventLog.SourceExists("maj-Service"))
					{
						EventLog.CreateEventSource("maj-Service",
							 "PolarisService");
					}
					_EventLog = new System.Diagnostics.EventLog("PolarisService",
						 ".", "maj-Service");
					_EventLog.WriteEntry("Mise jour de Polaris Service");
				}
				catch
				{
				}
				// Set before the call so WaitOne in _DoUpdate returns at once; here the update
				// runs on the main thread.
				GeneralSignal.Set();
				_DoUpdate();
			}
			// Holds what StopUpdate last recorded, or 0 if it was never called.
			return ReturnValue;
		}

		/// <summary>
		/// The form belongs to the main thread, so BeginInvoke closes it there; closing it ends
		/// Application.Run in Main.
		/// </summary>
		static void StopUpdate(int ReturnCode)
		{
			ReturnValue = ReturnCode;
			if(feUpdate!=null)
			{
				feUpdate.BeginInvoke(new ThreadStart(() =>
				{
					feUpdate.Close();
					feUpdate = null;
				}));
			}
		}

		static void _DoUpdate()
		{
			GeneralSignal.WaitOne();

			try
			{
				// Opening with append false empties the log file for this run; if it cannot be
				// opened the update stops with -1.
				StreamWriter w = new StreamWriter(GetLogFileName(), false);
				w.Close();
			}
			catch(Exception ex)
			{
				Logs("ERR : " + ex.Message, true);
				StopUpdate(-1);
				return;
			}
			Logs("---");
			Logs("Mise à jour du " + DateTime.Now.ToString());

			string dossierUpdate = "";
			try
			{
				// Patches[0] is the folder holding the new files; an empty list throws here and
				// ends with -1 through the outer catch.
				dossierUpdate = Params.Patches[0];

				List<string> fichs = new List<string>();

				fichs.AddRange(Directory.GetFiles(dossierUpdate, "*.*", SearchOption.AllDirectories));
				// Fewer than 10 files anywhere under the folder ends the run with -1 before
				// anything is stopped.
				if (fichs.Count < 10)
				{
					Logs("il n'y a pas acces de fichier");
					StopUpdate(-1);
					return;
				}

				// The batch file is written before the target is stopped and its files deleted.
				WriteUpdatebat(Params.WorkingDir,Params.ExeMode);

				System.Diagnostics.Process p=null;
				try
				{
					Logs("Attente de la fermeture de l'application...");
					// GetProcessById throws when no process has that id; p then stays null and all
					// stopping steps are skipped.
					p = System.Diagnostics.Process.GetProcessById(Params.ProcessId);
				}
				catch
				{
					Logs("WRN : Process non trouvé", true);
				}

				if (p != null)
				{
					Logs("Fermeture du programme à mettre à jour...");
					// Sends Stop, then loops with 10-second waits, refreshing the status and
					// resending Stop each pass, until the service is stopped or 10 minutes pass;
					// the timeout throws and ends the update with -1.
					if (Params.ExeMode == UpdateParams.ExecutingMethod.Service)
					{
						Logs("Attente de la fermeture du service existant "+ Params.ServiceName + "...");
						ServiceController sc = new ServiceController(Params.ServiceName);
						DateTime dt;
						try
						{
							sc.Stop();
						}
						catch (Exception ex)
						{
							Logs("WRN : " + ex.Message, true);
						}
						dt = DateTime.Now;
						while (true)
						{
							if ((DateTime.Now - dt).TotalMinutes > 10)
							{
								throw new Exception("Impossible d'arrêter le service !");
							}
							try
							{
								sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
							}
							catch (Exception ex)
							{
								Logs("WRN : " + ex.Message, true);
							}
							sc.Refresh();
							if (sc.Status == ServiceControllerStatus.Stopped)
							{
								try
								{
									sc.Close();
									break;
								}
								catch
								{
									break;
								}
							}
							try
							{
								sc.Stop();
							}
							catch (Exception ex)
							{
								Logs("WRN : " + ex.Message, true);
							}
						}
						Logs("Service arrêté...");

						Logs("Attente libération ressources...");
						// The service process then gets 5 minutes to exit before Kill.
						// InvalidOperationException means it has already exited; any other Kill
						// failure becomes a TimeoutException.
						if (!p.WaitForExit(300 * 1000))
						{
							try
							{
								p.Kill();
							}
							catch(System.InvalidOperationException)
							{
								//nothing
							}
							catch
							{
								throw new System.TimeoutException();
							}
						}
					}
                    else if (Params.ExeMode == UpdateParams.ExecutingMethod.Console)
                    {
                        Logs("Attente libération ressources...");
						// On Unix a fixed 20-second sleep is used. On Windows: wait 10 seconds,
						// ask the main window to close, wait 5 more minutes, then kill.
						if (System.Environment.OSVersion.Platform == System.PlatformID.Unix)
						{
							System.Threading.Thread.Sleep(20000);
						}
						else
						{
							if (!p.WaitForExit(10000))
							{
								try
								{
									p.CloseMainWindow();
								}
								catch
								{
								}
								if (!p.WaitForExit(60 * 1000 * 5))
								{
									try
									{
										p.Kill();
									}
									catch(System.InvalidOperationException)
									{
										//nothing
									}
									catch
									{
										throw new System.TimeoutException();
									}
								}
							}
						}
					}
                    else if (Params.ExeMode == UpdateParams.ExecutingMethod.FrontEnd)
                    {
                        Logs("Attente libération ressources...");
						// Same steps as console mode, but the wait after CloseMainWindow is 1
						// minute.
						if (System.Environment.OSVersion.Platform == System.PlatformID.Unix)
						{
							System.Threading.Thread.Sleep(20000);
						}
						else
						{
							if (!p.WaitForExit(10000))
							{
								try
								{
									p.CloseMainWindow();
								}
								catch
								{
								}
								if (!p.WaitForExit(60 * 1000 * 1))
								{
									try
									{
										p.Kill();
									}
									catch (System.InvalidOperationException)
									{
										//nothing
									}
									catch
									{
										throw new System.TimeoutException();
									}
								}
							}
						}
					}
					// A further 10 seconds after the target has exited or been killed, before any
					// file is deleted.
					System.Threading.Thread.Sleep(10000);
					try
					{
						foreach (System.Threading.Thread t in p.Threads)
						{
							try
							{
								t.Abort();
								t.Join();
							}
							catch
							{

							}
						}
					}
					catch
					{

					}

				}

				bool copieEchouee = false;
				// Clears the working directory first; files it skips or fails to delete are
				// overwritten by the copy when the update contains them.
				DeleteDossier(Params.WorkingDir, Params.ExeMode);
				if (!copieEchouee)
				{
					//copie
					//si on a le fontend, dans le dossier d'a cote
					string dossierFrontEnd = "";
					if (Params.ExeMode != UpdateParams.ExecutingMethod.FrontEnd)
					{
						// For WorkingDir "C:\App\Service\", GetParent gives "C:\App\Service"
						// because of the trailing separator, and Parent gives "C:\App", so
						// "C:\App\FrontEnd" is checked. Without the trailing separator the folder
						// checked is one level higher.
						dossierFrontEnd = System.IO.Path.Combine(Directory.GetParent(Params.WorkingDir).Parent.FullName, "FrontEnd");
						if (Directory.Exists(dossierFrontEnd))
						{
							Logs("Inititalisation de la mise à jour du FontEnd en même temps que le service");
							// Each process with this name is killed, waiting up to a minute for
							// each. A batch file is written in the sibling folder, a 5-second
							// pause follows if any were found, and the folder is cleared for the
							// copy below.
							Process[] pss = Process.GetProcessesByName("Polaris");
							foreach (Process proc in pss)
							{
								try
								{
									new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder()
										.AddArgument("action", "viewConversation")
										.AddArgument("conversationId", 9813)
										.AddText("Arrêt forcé de l'interface de Polaris, c'est normal")
										.AddText("Ne pas arrêter la machine")
										.Show();
								}
								catch(Exception ex)
								{
									Logs(ex.ToString());
								}
								Logs("Kill : " + proc.ProcessName);
								try
								{
									proc.Kill();
									proc.WaitForExit(60 * 1000);
								}
								catch (Exception ex)
								{
									Logs("WRN : " + ex.Message, true);
								}
								Thread.Sleep(1000);
							}
							WriteUpdatebat(dossierFrontEnd, UpdateParams.ExecutingMethod.FrontEnd);
							if (pss.Length > 0)
							{
								Thread.Sleep(5000);
							}
							DeleteDossier(dossierFrontEnd, UpdateParams.ExecutingMethod.FrontEnd);
						}
						else
						{
							dossierFrontEnd = "";
						}
					}

					Logs("Copie des nouveaux fichiers...");
					int i = 0;
					foreach (string f in fichs)
					{
						if (feUpdate != null)
						{
							// Progress is the share of files done before this one: with 50 files,
							// the 26th (i = 25) shows 50.
							feUpdate.Progress = (i * 100) / fichs.Count;
						}
						// Removing the folder prefix leaves a relative path with a leading
						// separator, which UpdateFile trims. Only a failed copy into the working
						// directory marks the update as failed; copies to the sibling folder are
						// best-effort.
						if (UpdateFile(f.Replace(dossierUpdate, ""), dossierUpdate, Params.WorkingDir))
						{
							copieEchouee = true;
						}
						if (dossierFrontEnd != "")
						{
							try
							{
								UpdateFile(f.Replace(dossierUpdate, ""), dossierUpdate, dossierFrontEnd);
							}
							catch
							{
									
							}
						}

						i++;
					}
					if (Params.ExeMode != UpdateParams.ExecutingMethod.FrontEnd)
					{
						// Outside front-end mode, the named executable in the working directory is
						// renamed with ".old" added; a failure is only logged.
						Logs("Sécurisation Polaris.exe " + Params.WorkingDir.TrimEnd('\\').TrimEnd('/') + "/polaris.exe");
						try
						{
							new FileInfo(Params.WorkingDir.TrimEnd('\\').TrimEnd('/') + "/polaris.exe").MoveTo(Params.WorkingDir.TrimEnd('\\').TrimEnd('/') + "/polaris.exe.old");
						}
						catch(Exception ex)
						{
							Logs(ex.ToString(), true);
						}
					}
				}
				// Reached only when every copy into the working directory succeeded; after a
				// failed copy nothing is relaunched, yet StopUpdate(0) is still called.
				if (!copieEchouee)
				{
                    try
                    {
						new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder()
							.AddArgument("action", "viewConversation")
							.AddArgument("conversationId", 9813)
							.AddText("Installation de EdgeWebview2 pour Polaris")
							.AddText("L'installation peut prendre de temps en fonction de votre connexion internet")
							.Show();
                    }
                    catch(Exception ex)
                    {
						Logs(ex.ToString());
                    }

					Logs(String.Format("Installation de «{0}»...", "EdgeWebview2"));
					try
					{
						// The setup program in the working directory runs silently and is waited
						// for; if it fails, the error is logged and the relaunch still happens.
						Process.Start(new ProcessStartInfo()
						{ FileName = System.IO.Path.Combine(Params.WorkingDir, "MicrosoftEdgeWebview2Setup.exe"), Verb = "open", UseShellExecute = true, Arguments = "/silent /install" }).WaitForExit();
					}
					catch (Exception ex)
					{
						Logs(ex.ToString());
					}

					switch(Params.ExeMode)
					{
						case UpdateParams.ExecutingMethod.FrontEnd:
						case UpdateParams.ExecutingMethod.Console:
							ProcessStartInfo s = new ProcessStartInfo();
							s.FileName = Params.ExeFullFile;
							// On Unix the program runs through mono with its path as the first
							// argument. A relative ExeFullFile is appended to WorkingDir with no
							// separator: "/opt/app/" and "app.exe" give "\"/opt/app/app.exe\" ".
							if(System.Environment.OSVersion.Platform == PlatformID.Unix)
							{
								if (s.FileName.StartsWith("/"))
								{
									s.Arguments = "\"" + s.FileName + "\" ";
								}
								else
								{
									s.Arguments = "\"" + Params.WorkingDir + s.FileName + "\" ";
								}
								s.FileName = "mono";
							}
							// When Host is set, a front-end relaunch gets host, port, user and
							// password as quoted arguments and starts through shell execute.
							if (Params.ExeMode == UpdateParams.ExecutingMethod.FrontEnd && Params.Host != "")
							{
								s.Arguments += string.Format("\"host={0}\" port={1} \"user={2}\" \"pass={3}\"", Params.Host, Params.Port, Params.User, Params.Password);
								s.Verb = "open";
								s.UseShellExecute = true;
							}
							if (Params.ExeMode == UpdateParams.ExecutingMethod.Console)
							{
								if (Params.ConfFile != "")
								{
									s.Arguments += string.Format("\"conf={0}\"", Params.ConfFile);
								}
							}
							Logs(String.Format("Lancement «{0}»...", s.FileName));
							Process.Start(s);
							break;
						// A failed service start is logged and leaves the exit code unchanged.
						case UpdateParams.ExecutingMethod.Service:
							try
							{
								Logs("Lancement du service...");
								ServiceController scr = new ServiceController(Params.ServiceName);
								scr.Start();
								scr.Close();
							}
							catch (Exception ex)
							{
								Logs("ERR : " + Params.ServiceName + " : " + ex.ToString(), true);
							}
							break;
					}
					Logs("Lancement effectué !");

					try
					{
						if (Params.ExeMode != UpdateParams.ExecutingMethod.FrontEnd)
						{
							new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder()
								.AddArgument("action", "viewConversation")
								.AddArgument("conversationId", 9813)
								.AddText("Mise à jour de Polaris est maintenant  terminé")
								.AddText("Vous pouvez relancer Polaris")
								.Show();
						}
						else
						{
							new Microsoft.Toolkit.Uwp.Notifications.ToastContentBuilder()
								.AddArgument("action", "viewConversation")
								.AddArgument("conversationId", 9813)
								.AddText("Mise à jour de Polaris est maintenant  terminé")
								.Show();
						}
                    }
                    catch(Exception ex)
                    {
						Logs(ex.ToString());
                    }
				}
			}
			catch(Exception ex)
			{
				Logs("ERR : " + ex.Message, true);
				StopUpdate(-1);
				return;
			}
			// Only exceptions caught in this method give -1; every other path ends with 0.
			StopUpdate(0);
			return;
		}

		/// <summary>
		/// Writes UPDATEBAT.BAT into workingDir: one command that reruns UPDATE.EXE from the update
		/// folder with "argfile" and a new temp file of encoded params, then pause. When ExeMode
		/// differs from this run's mode, the params hold only that mode, ExeFullFile and
		/// workingDir, with every other field at its default. A failure is logged as a warning and
		/// does not stop the update.
		/// </summary>
		static void WriteUpdatebat(string workingDir, UpdateParams.ExecutingMethod ExeMode)
		{
			try
			{
				StreamWriter w = new StreamWriter(System.IO.Path.Combine(workingDir, "UPDATEBAT.BAT"), false);
				UpdateParams p = Params;
				if(ExeMode!=Params.ExeMode)
				{
					p = new UpdateParams();
					p.ExeMode = ExeMode;
					p.ExeFullFile = Params.ExeFullFile;
					p.WorkingDir = workingDir;
				}
				w.WriteLine("\""+Params.Patches[0]+ "\\UPDATE.EXE\" argfile \""+p.SaveIntoArgsFile()+"\"");
				w.WriteLine("pause");
				w.Close();
			}
			catch(Exception ex)
			{
				Logs("WAR : erreur ecriture UPDATEBAT.BAT " + ex.ToString(), true);
			}
		}
		/// <summary>
		/// Deletes the top-level files of dossier, except names containing the log file name or
		/// updatebat.bat (case-insensitive). Then it deletes each subfolder recursively, skipping
		/// the folder this updater runs from, names containing "update" or "tmp", and in front-end
		/// mode names containing "cache", "local" or "log". Each failed delete is logged and
		/// skipped.
		/// </summary>
		static void DeleteDossier(string dossier, UpdateParams.ExecutingMethod ExeMode)
		{
			foreach (string f in Directory.GetFiles(dossier, "*.*"))
			{
				if (!f.ToLower().Contains("update-polaris.txt") && !f.ToLower().Contains("updatebat.bat"))
				{
					try
					{
						File.Delete(f);
					}
					catch
					{
						Logs("Erreur delete : " + f, true);
					}
				}
			}

			System.IO.FileInfo current = new FileInfo(Process.GetCurrentProcess().MainModule.FileName);
			foreach (string d in Directory.GetDirectories(dossier, "*.*"))
			{
				Logs(current.DirectoryName + " " + d);

				// An exact string comparison between the updater's folder and the subfolder path.
				if (current.DirectoryName == d) continue;
				string n = Path.GetFileName(d).ToLower();
				if (ExeMode == UpdateParams.ExecutingMethod.FrontEnd && (n.Contains("cache") || n.Contains("local") || n.Contains("log")))
				{
					continue;
				}
				if (n.Contains("update") || n.Contains("tmp")) continue;
				try
				{
					Directory.Delete(d, true);
				}
				catch
				{
					Logs("Erreur delete : " + d, true);
				}
			}
		}
		/// <summary>
		/// Returns the text of each ZonePath element in document order. A missing file gives an
		/// empty array, and a read or parse error returns the values found before it.
		/// </summary>
		public static string[] GetRepConfigVars(string repdconffile)
		{
			List<string> rp = new List<string>();
			if (System.IO.File.Exists(repdconffile))
			{
				try
				{
					using (System.IO.FileStream fs = System.IO.File.Open(repdconffile, System.IO.FileMode.Open))
					using (XmlReader reader = XmlReader.Create(fs))
					{
						while (reader.ReadToFollowing("ZonePath"))
						{
							// Read moves from the start tag to its first child, normally the text
							// node whose Value is taken.
							reader.Read();
							rp.Add(reader.Value);
						}
					}
				}
				catch
				{

				}
			}
			return rp.ToArray();
		}
	}

}
