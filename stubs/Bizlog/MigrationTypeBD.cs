// STAND-IN: a small replacement for the payroll business library that both Loaders load by
// reflection. It holds only the members the Loaders call, on its own small payroll schema.
// Rule of CalculeDeclarationFromIdDs: the source password of a dossier is "DS" followed by the
// characters of its declaration id in reverse order (id "12345" gives "DS54321").
// Strings cross as bytes of Encoding.Default, both ways (MigrationHelper's encoding).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Sage.Paie.Orchestra.Bizlog.Administration
{
	/// <summary>
	/// Accès au dossier de paie pour la migration : types de base, tables de paie, chargement et
	/// création d'un dossier.
	/// </summary>
	public class MigrationTypeBD
	{
		/// <summary>
		/// Tables de paie et leur création, dans l'ordre de migration.
		/// </summary>
		private static readonly Dictionary<string, string> _tables = new Dictionary<string, string>
		{
			{ "Salarie", "([InstanceId] int not null primary key, [Matricule] nvarchar(20) not null, [Nom] nvarchar(100), [DateEntree] datetime, [Identifiant] uniqueidentifier, [Photo] varbinary(200))" },
			{ "Bulletin", "([InstanceId] int not null primary key, [SalarieId] int not null, [Periode] datetime not null, [Statut] tinyint, [NbHeures] smallint, [Brut] decimal(18,2), [Net] decimal(18,2), [Cumul] bigint)" },
			{ "UbiParametre", "([Cle] nvarchar(50) not null primary key, [Valeur] nvarchar(200))" },
		};

		/// <summary>
		/// Version de produit de la bibliothèque.
		/// </summary>
		public string Version
		{
			get { return typeof(MigrationTypeBD).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion; }
		}

		public string TypeSGBD_SQLServerCE
		{
			get { return "SQLServerCE"; }
		}

		public string TypeSGBD_SQLServer2005
		{
			get { return "SQLServer2005"; }
		}

		public List<string> TablesPaie()
		{
			return _tables.Keys.ToList();
		}

		/// <summary>
		/// Ouvre le dossier (fichier .sdf ou base SQL Server) et contrôle qu'il contient toutes les
		/// tables de paie ; en création, crée le fichier et les tables absentes. Retourne la liste
		/// des tables, ou null avec message renseigné en cas d'échec.
		/// </summary>
		public List<string> ChargeCachePaie(bool creation, object typeSGBD, string fichierSdf, string serveur, string baseDonnees, string login, byte[] motPasse, bool SSPI, ref string message)
		{
			try
			{
				DbConnection cnx;
				if (Equals(typeSGBD, TypeSGBD_SQLServerCE))
				{
					if (creation && !File.Exists(fichierSdf))
						File.Create(fichierSdf).Dispose();
					cnx = new SqlCeConnection(Encoding.Default.GetString(GetSqlCEConnexion(fichierSdf, motPasse)));
				}
				else if (Equals(typeSGBD, TypeSGBD_SQLServer2005))
				{
					SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder { DataSource = serveur, InitialCatalog = baseDonnees, IntegratedSecurity = SSPI };
					if (!SSPI)
					{
						builder.UserID = login ?? "";
						builder.Password = motPasse == null ? "" : Encoding.Default.GetString(motPasse);
					}
					cnx = new SqlConnection(builder.ConnectionString);
				}
				else
				{
					message = "Type de base de données inconnu : " + typeSGBD;
					return null;
				}

				using (cnx)
				{
					cnx.Open();
					foreach (KeyValuePair<string, string> table in _tables)
					{
						if (cnx.GetSchema("Columns", new string[] { cnx.Database, null, table.Key }).Rows.Count > 0)
							continue;
						if (!creation)
						{
							message = string.Format("La table {0} est absente du dossier.", table.Key);
							return null;
						}
						using (DbCommand cmd = cnx.CreateCommand())
						{
							cmd.CommandText = "create table [" + table.Key + "] " + table.Value;
							cmd.ExecuteNonQuery();
						}
					}
				}
				return TablesPaie();
			}
			catch (Exception ex)
			{
				message = ex.Message;
				return null;
			}
		}

		/// <summary>
		/// Chaîne de connexion au fichier .sdf avec son mot de passe.
		/// </summary>
		public byte[] GetSqlCEConnexion(string nomFichier, byte[] motPasse)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder["Data Source"] = nomFichier;
			if (motPasse != null && motPasse.Length > 0)
				builder["Password"] = Encoding.Default.GetString(motPasse);
			return Encoding.Default.GetBytes(builder.ConnectionString);
		}

		/// <summary>
		/// Mot de passe du dossier source calculé à partir de l'identifiant de déclaration.
		/// </summary>
		public byte[] CalculeDeclarationFromIdDs(byte[] idDs)
		{
			if (idDs == null || idDs.Length == 0)
				return null;
			char[] id = Encoding.Default.GetString(idDs).ToCharArray();
			Array.Reverse(id);
			return Encoding.Default.GetBytes("DS" + new string(id));
		}
	}
}
