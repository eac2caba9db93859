using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace DSMigrationBase.Tests
{
	/// <summary>
	/// Outils des tests : dossiers temporaires, dossier d'exemple, réglages, boîtes de message.
	/// </summary>
	internal static class Outils
	{
		public static string Bin { get { return AppDomain.CurrentDomain.BaseDirectory; } }

		public static string DossierTemporaire()
		{
			string dossier = Path.Combine(Path.GetTempPath(), "dsmig-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dossier);
			return dossier;
		}

		/// <summary>
		/// Crée le dossier de paie d'exemple (stubs/dossier_exemple.sql) dans le fichier donné.
		/// </summary>
		public static string CreeDossierExemple(string fichier)
		{
			using (SqliteConnection cnx = new SqliteConnection("Data Source=" + fichier))
			{
				cnx.Open();
				using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(Bin, "dossier_exemple.sql")), cnx))
					cmd.ExecuteNonQuery();
			}
			return fichier;
		}

		/// <summary>
		/// Première colonne de chaque ligne d'une requête sur un fichier SQLite.
		/// </summary>
		public static List<object> Lit(string fichier, string requete)
		{
			List<object> valeurs = new List<object>();
			using (SqliteConnection cnx = new SqliteConnection("Data Source=" + fichier))
			{
				cnx.Open();
				using (SqliteCommand cmd = new SqliteCommand(requete, cnx))
				using (SqliteDataReader dr = cmd.ExecuteReader())
					while (dr.Read())
						valeurs.Add(dr.GetValue(0));
			}
			return valeurs;
		}

		/// <summary>
		/// Change un réglage appSettings du fichier de configuration des tests.
		/// </summary>
		public static void Reglage(string cle, string valeur)
		{
			Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			config.AppSettings.Settings.Remove(cle);
			config.AppSettings.Settings.Add(cle, valeur);
			config.Save();
			ConfigurationManager.RefreshSection("appSettings");
		}

		/// <summary>
		/// The one UI thread of the tests, as the program has one: Windows Forms under Mono posts to
		/// the thread of the first synchronization context it made.
		/// </summary>
		private static readonly BlockingCollection<Action> _ui = _demarreUi();

		private static BlockingCollection<Action> _demarreUi()
		{
			BlockingCollection<Action> file = new BlockingCollection<Action>();
			Thread ui = new Thread(() =>
			{
				SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
				foreach (Action action in file.GetConsumingEnumerable())
					action();
			});
			ui.IsBackground = true;
			ui.SetApartmentState(ApartmentState.STA);
			ui.Start();
			return file;
		}

		/// <summary>
		/// Runs the action on the UI thread, as Application.Run does for the program, and answers each
		/// message box it shows (Yes or OK) with a click on the X display, as a user does: a box that
		/// cannot be clicked stays open. Returns the texts of the message boxes, in order.
		/// </summary>
		public static List<string> Ecran(Action action)
		{
			List<string> messages = new List<string>();
			Exception erreur = null;
			ManualResetEvent fini = new ManualResetEvent(false);
			_ui.Add(() =>
			{
				try { action(); }
				catch (Exception ex) { erreur = ex; }
				finally { fini.Set(); }
			});
			Dictionary<Form, Stopwatch> vues = new Dictionary<Form, Stopwatch>();
			Stopwatch chrono = Stopwatch.StartNew();
			while (!fini.WaitOne(100))
			{
				if (chrono.Elapsed > TimeSpan.FromMinutes(3))
					throw new TimeoutException(string.Join(" / ", messages));
				Form[] forms;
				try { forms = Application.OpenForms.Cast<Form>().ToArray(); }
				catch (InvalidOperationException) { continue; }
				foreach (Form boite in forms.Where(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated && f.Visible))
				{
					string texte = (string)boite.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(boite);
					if (!vues.ContainsKey(boite))
					{
						messages.Add(texte);
						vues.Add(boite, Stopwatch.StartNew());
					}
					// A user reads the box before clicking, and clicks again while it stays open.
					if (vues[boite].ElapsedMilliseconds < 3000)
						continue;
					Button bouton = boite.Controls.OfType<Button>().First(b => b.Text == (texte.EndsWith("?") ? "Yes" : "OK"));
					_xdotool("mousemove --window " + boite.Handle + " 1 1 mousemove --window " + bouton.Handle + " 5 5 click 1");
					vues[boite].Restart();
				}
			}
			if (erreur != null)
				throw new TargetInvocationException(erreur);
			return messages;
		}

		/// <summary>
		/// Clicks the "OK" button of the message boxes shown on the X display by another application
		/// domain, while the function runs. Returns the function's result and how many were closed.
		/// </summary>
		public static T BoitesX<T>(Func<T> fonction, out int fermees)
		{
			int compte = 0;
			bool fini = false;
			Thread clic = new Thread(() =>
			{
				while (!fini)
				{
					foreach (string fenetre in _xdotool("search --onlyvisible --name ^OK$").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
					{
						_xdotool("mousemove --window " + fenetre + " 5 5 click 1");
						compte++;
					}
					Thread.Sleep(300);
				}
			});
			clic.Start();
			try { return fonction(); }
			finally { fini = true; clic.Join(); fermees = compte; }
		}

		private static string _xdotool(string arguments)
		{
			using (Process p = Process.Start(new ProcessStartInfo("xdotool", arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
			{
				string sortie = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return sortie;
			}
		}

		#region Serveur SQL
		public const string Login = "sa";
		public const string MotPasse = "Secret1!";
		public static readonly string DonneesSql = DossierTemporaire();
		private static readonly Lazy<string> _serveur = new Lazy<string>(_demarreServeur);

		/// <summary>
		/// Nom ("127.0.0.1,port") du remplaçant de SQL Server, démarré une fois sur un port libre.
		/// </summary>
		public static string Serveur { get { return _serveur.Value; } }

		private static string _demarreServeur()
		{
			TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
			libre.Start();
			int port = ((IPEndPoint)libre.LocalEndpoint).Port;
			libre.Stop();
			Process serveur = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" -port {1} -data \"{2}\" -login {3} -password {4}", Path.Combine(Bin, "TdsServer.exe"), port, DonneesSql, Login, MotPasse)) { UseShellExecute = false, RedirectStandardOutput = true });
			serveur.StandardOutput.ReadLine();
			AppDomain.CurrentDomain.DomainUnload += (s, e) => serveur.Kill();
			return "127.0.0.1," + port;
		}

		/// <summary>
		/// Nombre de lignes d'une table d'une base du serveur (lue dans son fichier SQLite).
		/// </summary>
		public static long Compte(string baseSql, string table)
		{
			return (long)Lit(Path.Combine(DonneesSql, baseSql + ".db"), "select count(*) from " + table)[0];
		}
		#endregion

		public static T Champ<T>(object objet, string nom)
		{
			return (T)objet.GetType().GetField(nom, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(objet);
		}

		public static void Clic(object form, string methode)
		{
			form.GetType().GetMethod(methode, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
		}
	}
}
