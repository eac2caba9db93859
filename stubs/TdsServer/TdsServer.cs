// STAND-IN: a plain SQL Server stand-in, so that the tool's System.Data.SqlClient code can run where no
// SQL Server can be had. It is a small TDS server (MS-TDS 7.x) on loopback that keeps each database as
// a SQLite file in a data folder, through Mono.Data.Sqlite. It answers only what this project and
// Mono's SqlClient send: PRELOGIN (no encryption), LOGIN7 with the one SQL login it accepts, SQL
// batches, sp_executesql, transactions, the Columns schema query and the schema-only browse batch of
// SqlCommandBuilder. The SQL itself is run by SQLite.
//   mono TdsServer.exe [-port 1433] [-data DIR] [-login sa] [-password MotDePasse1!]
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace TdsServer
{
	#region Programme
	/// <summary>
	/// Serveur : une connexion cliente par thread.
	/// </summary>
	public static class Programme
	{
		public static int Port = 1433;
		public static string Donnees = "donnees";
		public static string Login = "sa";
		public static string MotPasse = "MotDePasse1!";

		public static void Main(string[] args)
		{
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "-port": Port = int.Parse(args[i + 1]); break;
					case "-data": Donnees = args[i + 1]; break;
					case "-login": Login = args[i + 1]; break;
					case "-password": MotPasse = args[i + 1]; break;
				}
			}
			Directory.CreateDirectory(Donnees);
			TcpListener ecoute = new TcpListener(IPAddress.Loopback, Port);
			ecoute.Start();
			Console.WriteLine("Serveur TDS sur 127.0.0.1:{0}, données dans {1}", Port, Path.GetFullPath(Donnees));
			while (true)
			{
				TcpClient client = ecoute.AcceptTcpClient();
				new Thread(() => new Session(client).Traite()) { IsBackground = true }.Start();
			}
		}
	}
	#endregion

	#region Colonne
	/// <summary>
	/// Colonne d'un résultat : type TDS choisi d'après le type déclaré de la colonne SQLite.
	/// </summary>
	internal class Colonne
	{
		public string Nom;
		public byte Type;
		public int Taille;
		public byte Precision;
		public byte Echelle;
		public bool Cle;

		public static Colonne DepuisDeclaration(string nom, string declare, IEnumerable<object> valeurs)
		{
			Colonne c = new Colonne { Nom = nom };
			string type = (declare ?? "").ToLowerInvariant();
			Match m = Regex.Match(type, @"\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\)");
			int n;
			int taille = m.Success && int.TryParse(m.Groups[1].Value, out n) ? n : 8000;
			if (type.StartsWith("tinyint")) { c.Type = 0x26; c.Taille = 1; }
			else if (type.StartsWith("smallint")) { c.Type = 0x26; c.Taille = 2; }
			else if (type.StartsWith("bigint")) { c.Type = 0x26; c.Taille = 8; }
			else if (type.StartsWith("int")) { c.Type = 0x26; c.Taille = 4; }
			else if (type.StartsWith("bit")) { c.Type = 0x68; c.Taille = 1; }
			else if (type.StartsWith("decimal") || type.StartsWith("numeric"))
			{
				c.Type = 0x6A; c.Taille = 17;
				c.Precision = (byte)(m.Success ? taille : 18);
				c.Echelle = (byte)(m.Success && m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0);
			}
			else if (type.StartsWith("datetime") || type.StartsWith("date")) { c.Type = 0x6F; c.Taille = 8; }
			else if (type.StartsWith("uniqueidentifier")) { c.Type = 0x24; c.Taille = 16; }
			else if (type.Contains("char") || type.Contains("text")) { c.Type = 0xE7; c.Taille = Math.Min(taille, 4000) * 2; }
			else if (type.Contains("binary") || type.StartsWith("image") || type.StartsWith("blob")) { c.Type = 0xA5; c.Taille = Math.Min(taille, 8000); }
			else if (type.StartsWith("float") || type.StartsWith("real") || type.StartsWith("double")) { c.Type = 0x6D; c.Taille = 8; }
			else
			{
				// No declared type (an expression): the type follows the values, and a count(*) is an int.
				object valeur = valeurs.FirstOrDefault(v => !(v is DBNull));
				if (valeur is long || valeur is int)
				{
					c.Type = 0x26;
					c.Taille = valeurs.All(v => v is DBNull || (Convert.ToInt64(v) >= int.MinValue && Convert.ToInt64(v) <= int.MaxValue)) ? 4 : 8;
				}
				else if (valeur is double) { c.Type = 0x6D; c.Taille = 8; }
				else if (valeur is byte[]) { c.Type = 0xA5; c.Taille = 8000; }
				else { c.Type = 0xE7; c.Taille = 8000; }
			}
			return c;
		}

		public void EcritType(Flux f)
		{
			f.Octet(Type);
			switch (Type)
			{
				case 0x6A: f.Octet(17); f.Octet(Precision); f.Octet(Echelle); break;
				case 0xE7: f.Court(Taille); f.Octets(Session.Collation); break;
				case 0xA5: f.Court(Taille); break;
				default: f.Octet((byte)Taille); break;
			}
		}

		public void EcritValeur(Flux f, object v)
		{
			bool nul = v == null || v is DBNull;
			switch (Type)
			{
				case 0xE7:
				case 0xA5:
					if (nul) { f.Court(0xFFFF); return; }
					byte[] octets = Type == 0xE7 ? Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture)) : (byte[])v;
					f.Court(octets.Length);
					f.Octets(octets);
					return;
			}
			if (nul) { f.Octet(0); return; }
			switch (Type)
			{
				case 0x26:
					long entier = Convert.ToInt64(v);
					f.Octet((byte)Taille);
					for (int i = 0; i < Taille; i++)
						f.Octet((byte)(entier >> (8 * i)));
					break;
				case 0x68: f.Octet(1); f.Octet((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
				case 0x6D: f.Octet(8); f.Octets(BitConverter.GetBytes(Convert.ToDouble(v))); break;
				case 0x24: f.Octet(16); f.Octets(v is Guid ? ((Guid)v).ToByteArray() : new Guid(v.ToString()).ToByteArray()); break;
				case 0x6F:
					DateTime date = Convert.ToDateTime(v, CultureInfo.InvariantCulture);
					f.Octet(8);
					f.Entier((int)(date.Date - new DateTime(1900, 1, 1)).TotalDays);
					f.Entier((int)Math.Round(date.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0)));
					break;
				case 0x6A:
					decimal d = Math.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture), Echelle);
					for (int i = 0; i < Echelle; i++)
						d *= 10;
					int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(d)));
					f.Octet(17);
					f.Octet((byte)(d < 0 ? 0 : 1));
					f.Entier(bits[0]); f.Entier(bits[1]); f.Entier(bits[2]); f.Entier(0);
					break;
			}
		}
	}
	#endregion

	#region Flux
	/// <summary>
	/// Message TDS en cours d'écriture, envoyé en paquets de 4096 octets au plus.
	/// </summary>
	internal class Flux
	{
		private readonly MemoryStream _m = new MemoryStream();
		public void Octet(byte b) { _m.WriteByte(b); }
		public void Octets(byte[] b) { _m.Write(b, 0, b.Length); }
		public void Court(int v) { Octet((byte)v); Octet((byte)(v >> 8)); }
		public void Entier(int v) { Octets(BitConverter.GetBytes(v)); }
		public void Long(long v) { Octets(BitConverter.GetBytes(v)); }
		public void BVarchar(string s) { s = s ?? ""; Octet((byte)s.Length); Octets(Encoding.Unicode.GetBytes(s)); }
		public void UsVarchar(string s) { Court(s.Length); Octets(Encoding.Unicode.GetBytes(s)); }

		/// <summary>
		/// Jeton de longueur 16 bits : le contenu est écrit par l'action.
		/// </summary>
		public void Jeton(byte jeton, Action<Flux> contenu)
		{
			Flux corps = new Flux();
			contenu(corps);
			Octet(jeton);
			Court((int)corps._m.Length);
			Octets(corps._m.ToArray());
		}

		/// <summary>
		/// Fin d'instruction ; le nombre de lignes d'un select (0xC1) n'est pas un nombre de lignes
		/// modifiées.
		/// </summary>
		public void Done(ushort etat, long lignes, int commande = 0xC1)
		{
			Octet(0xFD); Court(etat); Court(commande); Long(lignes);
		}

		public void Erreur(int numero, byte classe, string message)
		{
			Jeton(0xAA, f =>
			{
				f.Entier(numero); f.Octet(1); f.Octet(classe);
				f.UsVarchar(message); f.BVarchar("TdsServer"); f.BVarchar(""); f.Entier(1);
			});
		}

		public void Envoie(Stream sortie, byte type)
		{
			byte[] tout = _m.ToArray();
			int position = 0;
			byte numero = 1;
			do
			{
				// Packets are always cut at 4096 bytes, which is 4088 of data after the 8-byte
				// header. A 10000-byte message goes out as 4088, 4088 and 1824 bytes of data, and
				// only the last packet has status 1. SQL Server cuts at the packet size of the
				// connection.
				int taille = Math.Min(4096 - 8, tout.Length - position);
				bool dernier = position + taille >= tout.Length;
				byte[] paquet = new byte[taille + 8];
				paquet[0] = type;
				paquet[1] = (byte)(dernier ? 1 : 0);
				paquet[2] = (byte)((taille + 8) >> 8);
				paquet[3] = (byte)(taille + 8);
				paquet[6] = numero++;
				Array.Copy(tout, position, paquet, 8, taille);
				sortie.Write(paquet, 0, paquet.Length);
				position += taille;
			}
			while (position < tout.Length);
			sortie.Flush();
		}
	}
	#endregion

	#region Session
	/// <summary>
	/// Une connexion cliente : sa base SQLite et sa transaction.
	/// </summary>
	internal class Session
	{
		public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
		private static readonly Regex _set = new Regex(@"\bSET\s+(FMTONLY|NO_BROWSETABLE)\s+(ON|OFF)\s*;?", RegexOptions.IgnoreCase);
		private static readonly Regex _deleteSansFrom = new Regex(@"^\s*delete\s+(?!from\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
		private readonly TcpClient _client;
		private readonly Stream _flux;
		private SqliteConnection _base;
		private SqliteTransaction _transaction;
		private long _numeroTransaction;

		public Session(TcpClient client)
		{
			_client = client;
			_flux = client.GetStream();
		}

		public void Traite()
		{
			try
			{
				byte type;
				byte etat;
				byte[] message;
				while ((message = _lit(out type, out etat)) != null)
				{
					// A pooled connection handed out again starts afresh (RESETCONNECTION).
					if ((etat & 0x08) != 0 && _transaction != null)
					{
						_transaction.Dispose();
						_transaction = null;
					}
					Flux reponse = new Flux();
					try
					{
						switch (type)
						{
							case 0x12: _prelogin(reponse); break;
							case 0x10: if (!_login(message, reponse)) { reponse.Envoie(_flux, 4); return; } break;
							// The batch text is run as SQLite SQL, so only T-SQL that SQLite also
							// accepts works, apart from the rewrites made in _lot.
							case 0x01: _lot(Encoding.Unicode.GetString(message, _entetes(message), message.Length - _entetes(message)), new Dictionary<string, object>(), reponse); break;
							case 0x03: _rpc(message, reponse); break;
							case 0x0E: _transactionDemandee(message, reponse); break;
							// An attention only gets its acknowledgement here. Nothing is running
							// to cancel, because each request is answered whole before the next
							// one is read. SQL Server stops the request under way.
							case 0x06: reponse.Done(0x20, 0); break;
							default: reponse.Erreur(50000, 16, "Requête TDS non prise en charge : " + type); reponse.Done(0x02, 0); break;
						}
					}
					catch (Exception ex)
					{
						reponse = new Flux();
						reponse.Erreur(50000, 16, ex.Message);
						reponse.Done(0x02, 0);
					}
					reponse.Envoie(_flux, 4);
				}
			}
			catch (IOException) { }
			finally
			{
				if (_base != null)
					_base.Dispose();
				_client.Close();
			}
		}

		/// <summary>
		/// Lit un message entier (ses paquets jusqu'à la fin de message) ; null en fin de connexion.
		/// </summary>
		private byte[] _lit(out byte type, out byte etat)
		{
			MemoryStream message = new MemoryStream();
			type = 0;
			etat = 0;
			byte[] entete = new byte[8];
			do
			{
				if (!_litTout(entete, 8))
					return null;
				if (message.Length == 0)
					etat = entete[1];
				type = entete[0];
				byte[] corps = new byte[((entete[2] << 8) | entete[3]) - 8];
				if (!_litTout(corps, corps.Length))
					return null;
				message.Write(corps, 0, corps.Length);
			}
			while ((entete[1] & 0x01) == 0);
			return message.ToArray();
		}

		private bool _litTout(byte[] tampon, int taille)
		{
			int lu = 0;
			while (lu < taille)
			{
				int n = _flux.Read(tampon, lu, taille - lu);
				if (n <= 0)
					return false;
				lu += n;
			}
			return true;
		}

		private static int _entetes(byte[] message)
		{
			return BitConverter.ToInt32(message, 0);
		}

		private void _prelogin(Flux r)
		{
			// VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the data.
			byte[][] options = { new byte[] { 11, 0, 0x0B, 0xB8, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
			int position = options.Length * 5 + 1;
			for (int i = 0; i < options.Length; i++)
			{
				r.Octet((byte)i);
				r.Octet((byte)(position >> 8)); r.Octet((byte)position);
				r.Octet((byte)(options[i].Length >> 8)); r.Octet((byte)options[i].Length);
				position += options[i].Length;
			}
			r.Octet(0xFF);
			foreach (byte[] option in options)
				r.Octets(option);
		}

		private static string _chaine(byte[] m, int position)
		{
			int debut = BitConverter.ToUInt16(m, position);
			int longueur = BitConverter.ToUInt16(m, position + 2);
			return Encoding.Unicode.GetString(m, debut, longueur * 2);
		}

		private bool _login(byte[] m, Flux r)
		{
			string login = _chaine(m, 40);
			byte[] motPasse = new byte[BitConverter.ToUInt16(m, 46) * 2];
			Array.Copy(m, BitConverter.ToUInt16(m, 44), motPasse, 0, motPasse.Length);
			for (int i = 0; i < motPasse.Length; i++)
			{
				int x = motPasse[i] ^ 0xA5;
				motPasse[i] = (byte)(((x & 0x0F) << 4) | (x >> 4));
			}
			string baseDonnees = _chaine(m, 68);
			// Only the one configured SQL login is accepted, and a request for integrated Windows
			// security is refused. SQL Server checks its own logins and can also take Windows
			// logins.
			if ((m[25] & 0x80) != 0 || login != Programme.Login || Encoding.Unicode.GetString(motPasse) != Programme.MotPasse)
			{
				r.Erreur(18456, 14, string.Format("Login failed for user '{0}'.", login));
				r.Done(0x02, 0);
				return false;
			}
			// An empty database name opens master.db, and any other name valid as a file name
			// opens or creates its own file. SQL Server uses the login's default database and
			// refuses a database it does not hold.
			if (string.IsNullOrEmpty(baseDonnees))
				baseDonnees = "master";
			if (baseDonnees.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || baseDonnees.StartsWith("."))
			{
				r.Erreur(4060, 11, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", baseDonnees));
				r.Done(0x02, 0);
				return false;
			}
			// The database is created on first use.
			_base = new SqliteConnection("Data Source=" + Path.Combine(Programme.Donnees, baseDonnees + ".db") + ";Default Timeout=30");
			_base.Open();
			int taillePaquet = BitConverter.ToInt32(m, 8);
			r.Jeton(0xE3, f => { f.Octet(1); f.BVarchar(baseDonnees); f.BVarchar("master"); });
			r.Jeton(0xE3, f => { f.Octet(7); f.Octet(5); f.Octets(Collation); f.Octet(0); });
			r.Jeton(0xE3, f => { f.Octet(4); f.BVarchar(taillePaquet.ToString()); f.BVarchar("4096"); });
			r.Jeton(0xAD, f =>
			{
				f.Octet(1); f.Octets(new byte[] { 0x74, 0, 0, 4 });
				f.BVarchar("Microsoft SQL Server"); f.Octets(new byte[] { 11, 0, 0x0B, 0xB8 });
			});
			if ((m[27] & 0x10) != 0)
				r.Octets(new byte[] { 0xAE, 0xFF });
			r.Done(0, 0);
			return true;
		}

		#region Requêtes
		/// <summary>
		/// Exécute un lot SQL : les SET du client sont retirés (FMTONLY et NO_BROWSETABLE notés), la
		/// requête de schéma "Columns" reçoit sa réponse, le reste est exécuté par SQLite.
		/// </summary>
		private void _lot(string sql, Dictionary<string, object> parametres, Flux r)
		{
			bool fmtOnly = Regex.IsMatch(sql, @"SET\s+FMTONLY\s+ON", RegexOptions.IgnoreCase);
			bool browse = Regex.IsMatch(sql, @"SET\s+NO_BROWSETABLE\s+ON", RegexOptions.IgnoreCase);
			// Any batch that names INFORMATION_SCHEMA.COLUMNS or sp_columns_managed gets the same
			// seven columns for the table in @Table, whatever else it asks. SQL Server runs the
			// query as written.
			if (Regex.IsMatch(sql, @"INFORMATION_SCHEMA\.COLUMNS|sp_columns_managed", RegexOptions.IgnoreCase))
			{
				_colonnesSchema(parametres, r);
				return;
			}
			sql = _deleteSansFrom.Replace(_set.Replace(sql, " "), "delete from ").Trim();
			if (sql.Length == 0)
			{
				r.Done(0, 0);
				return;
			}
			using (SqliteCommand cmd = new SqliteCommand(sql, _base, _transaction))
			{
				foreach (KeyValuePair<string, object> p in parametres)
					cmd.Parameters.Add(new SqliteParameter(p.Key, p.Value ?? DBNull.Value));
				using (SqliteDataReader dr = cmd.ExecuteReader())
				{
					bool resultat = false;
					do
					{
						if (dr.FieldCount == 0)
							continue;
						resultat = true;
						List<object[]> lignes = new List<object[]>();
						while (!fmtOnly && dr.Read())
						{
							object[] ligne = new object[dr.FieldCount];
							dr.GetValues(ligne);
							lignes.Add(ligne);
						}
						List<Colonne> colonnes = new List<Colonne>();
						for (int i = 0; i < dr.FieldCount; i++)
						{
							int index = i;
							colonnes.Add(Colonne.DepuisDeclaration(dr.GetName(i), dr.GetDataTypeName(i), lignes.Select(l => l[index])));
						}
						_resultat(colonnes, lignes, browse ? _table(sql) : null, r);
					}
					while (dr.NextResult());
					dr.Close();
					if (!resultat)
						r.Done(0x10, Math.Max(dr.RecordsAffected, 0), 0xC3);
				}
			}
		}

		/// <summary>
		/// Table de base d'un select (pour le mode navigation), avec ses colonnes clés.
		/// </summary>
		private string _table(string sql)
		{
			Match m = Regex.Match(sql, @"\bfrom\s+\[?([^\]\s;]+)\]?", RegexOptions.IgnoreCase);
			return m.Success ? m.Groups[1].Value : null;
		}

		private void _resultat(List<Colonne> colonnes, List<object[]> lignes, string table, Flux r)
		{
			if (table != null)
			{
				using (SqliteCommand cmd = new SqliteCommand("select name from pragma_table_info(@table) where pk > 0", _base, _transaction))
				{
					cmd.Parameters.Add(new SqliteParameter("@table", table));
					using (SqliteDataReader dr = cmd.ExecuteReader())
						while (dr.Read())
							colonnes.Where(c => string.Equals(c.Nom, dr.GetString(0), StringComparison.OrdinalIgnoreCase)).ToList().ForEach(c => c.Cle = true);
				}
			}
			r.Octet(0x81);
			r.Court(colonnes.Count);
			foreach (Colonne c in colonnes)
			{
				// Nullable and updatable.
				r.Entier(0); r.Court(0x0009);
				c.EcritType(r);
				r.BVarchar(c.Nom);
			}
			if (table != null)
			{
				r.Jeton(0xA4, f => { f.Octet(1); f.UsVarchar(table); });
				r.Jeton(0xA5, f =>
				{
					for (int i = 0; i < colonnes.Count; i++)
					{
						f.Octet((byte)(i + 1)); f.Octet(1); f.Octet((byte)(colonnes[i].Cle ? 0x08 : 0));
					}
				});
			}
			foreach (object[] ligne in lignes)
			{
				r.Octet(0xD1);
				for (int i = 0; i < colonnes.Count; i++)
					colonnes[i].EcritValeur(r, ligne[i]);
			}
			r.Done(0x10, lignes.Count);
		}

		/// <summary>
		/// Réponse à GetSchema("Columns") (sp_columns_managed) : une ligne par colonne de la table @Table.
		/// </summary>
		private void _colonnesSchema(Dictionary<string, object> parametres, Flux r)
		{
			object table;
			parametres.TryGetValue("@Table", out table);
			List<object[]> lignes = new List<object[]>();
			using (SqliteCommand cmd = new SqliteCommand("select name, cid + 1, type, \"notnull\" from pragma_table_info(@table) order by cid", _base, _transaction))
			{
				cmd.Parameters.Add(new SqliteParameter("@table", table is DBNull ? null : table));
				using (SqliteDataReader dr = cmd.ExecuteReader())
					while (dr.Read())
						lignes.Add(new object[] { _base.Database, "dbo", table, dr.GetString(0), Convert.ToInt32(dr.GetValue(1)), Convert.ToInt32(dr.GetValue(3)) == 0 ? "YES" : "NO", Regex.Replace(dr.GetString(2), @"\(.*", "").Trim() });
			}
			List<Colonne> colonnes = new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "ORDINAL_POSITION", "IS_NULLABLE", "DATA_TYPE" }
				.Select(n => Colonne.DepuisDeclaration(n, n == "ORDINAL_POSITION" ? "int" : "nvarchar(128)", null)).ToList();
			_resultat(colonnes, lignes, null, r);
		}

		/// <summary>
		/// Appel RPC : seul sp_executesql (n° 10 ou par son nom), avec ses paramètres typés.
		/// </summary>
		private void _rpc(byte[] m, Flux r)
		{
			int p = _entetes(m);
			int numero = BitConverter.ToUInt16(m, p);
			p += 2;
			if (numero == 0xFFFF)
			{
				numero = BitConverter.ToUInt16(m, p);
				p += 2;
			}
			else
			{
				string nom = Encoding.Unicode.GetString(m, p, numero * 2);
				p += numero * 2;
				numero = nom.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase) ? 10 : -1;
			}
			p += 2;
			// Any procedure other than sp_executesql gets an error, where SQL Server runs every
			// procedure it holds.
			if (numero != 10)
				throw new NotSupportedException("Procédure non prise en charge.");
			List<KeyValuePair<string, object>> valeurs = new List<KeyValuePair<string, object>>();
			while (p < m.Length && m[p] != 0x80 && m[p] != 0xFF && m[p] != 0xFE)
			{
				string nom = Encoding.Unicode.GetString(m, p + 1, m[p] * 2);
				p += 1 + m[p] * 2 + 1;
				valeurs.Add(new KeyValuePair<string, object>(nom, _valeur(m, ref p)));
			}
			Dictionary<string, object> parametres = valeurs.Skip(2).ToDictionary(v => v.Key.StartsWith("@") ? v.Key : "@" + v.Key, v => v.Value);
			_lot((string)valeurs[0].Value, parametres, r);
		}

		/// <summary>
		/// Lit un paramètre : TYPE_INFO puis valeur.
		/// </summary>
		private static object _valeur(byte[] m, ref int p)
		{
			byte type = m[p++];
			switch (type)
			{
				case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
				{
					int max = BitConverter.ToUInt16(m, p);
					p += 2;
					bool texte = type != 0xA5 && type != 0xAD;
					if (texte)
						p += 5;
					byte[] octets;
					if (max == 0xFFFF)
					{
						long total = BitConverter.ToInt64(m, p);
						p += 8;
						if (total == -1)
							return DBNull.Value;
						MemoryStream morceaux = new MemoryStream();
						int morceau;
						while ((morceau = BitConverter.ToInt32(m, p)) != 0)
						{
							morceaux.Write(m, p + 4, morceau);
							p += 4 + morceau;
						}
						p += 4;
						octets = morceaux.ToArray();
					}
					else
					{
						int longueur = BitConverter.ToUInt16(m, p);
						p += 2;
						if (longueur == 0xFFFF)
							return DBNull.Value;
						octets = new byte[longueur];
						Array.Copy(m, p, octets, 0, longueur);
						p += longueur;
					}
					if (!texte)
						return octets;
					return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(octets) : Encoding.GetEncoding(1252).GetString(octets);
				}
			}
			// Variable-length types: a maximum length (and precision and scale), then the value's length.
			p++;
			byte echelle = 0;
			if (type == 0x6A || type == 0x6C)
			{
				echelle = m[p + 1];
				p += 2;
			}
			int taille = m[p++];
			if (taille == 0)
				return DBNull.Value;
			p += taille;
			int debut = p - taille;
			switch (type)
			{
				case 0x26:
					switch (taille)
					{
						case 1: return m[debut];
						case 2: return BitConverter.ToInt16(m, debut);
						case 4: return BitConverter.ToInt32(m, debut);
						default: return BitConverter.ToInt64(m, debut);
					}
				case 0x68: return m[debut] != 0;
				case 0x6D: return BitConverter.ToDouble(m, debut);
				case 0x24: return new Guid(m.Skip(debut).Take(16).ToArray());
				case 0x6F:
					return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, debut)).AddTicks((long)Math.Round(BitConverter.ToUInt32(m, debut + 4) * (TimeSpan.TicksPerSecond / 300.0)));
				case 0x6A:
				case 0x6C:
				{
					byte[] entier = new byte[16];
					Array.Copy(m, debut + 1, entier, 0, taille - 1);
					decimal d = new decimal(BitConverter.ToInt32(entier, 0), BitConverter.ToInt32(entier, 4), BitConverter.ToInt32(entier, 8), m[debut] == 0, echelle);
					return d;
				}
			}
			throw new NotSupportedException("Type de paramètre TDS non pris en charge : " + type);
		}

		/// <summary>
		/// Demande de gestion de transaction : début, validation, annulation.
		/// </summary>
		private void _transactionDemandee(byte[] m, Flux r)
		{
			int p = _entetes(m);
			int demande = BitConverter.ToUInt16(m, p);
			byte[] descripteur = BitConverter.GetBytes(_numeroTransaction);
			switch (demande)
			{
				case 5:
					// The isolation level sent with the request is not read, so SQLite's default
					// applies. SQL Server applies the level asked for.
					_transaction = _base.BeginTransaction();
					descripteur = BitConverter.GetBytes(++_numeroTransaction);
					r.Jeton(0xE3, f => { f.Octet(8); f.Octet(8); f.Octets(descripteur); f.Octet(0); });
					break;
				case 7:
				case 8:
					if (_transaction != null)
					{
						if (demande == 7)
							_transaction.Commit();
						else
							_transaction.Rollback();
						_transaction.Dispose();
						_transaction = null;
					}
					r.Jeton(0xE3, f => { f.Octet((byte)(demande == 7 ? 9 : 10)); f.Octet(0); f.Octet(8); f.Octets(descripteur); });
					break;
				default:
					throw new NotSupportedException("Demande de transaction non prise en charge : " + demande);
			}
			r.Done(0, 0);
		}
		#endregion
	}
	#endregion
}
