using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security;
using System.Net;
using System.Text;
using System.Security.Policy;
using System.IO;

namespace DSMigrationBase
{
	/// <summary>
	/// Every public call creates a fresh AppDomain, loads Loader into it, invokes one method by
	/// name through DllAccessorHelper, and unloads the domain in a finally block. Nothing survives
	/// between calls.
	/// </summary>
	public static class MigrationHelper
	{
		/// <summary>
		/// Reads the "ModeSansEchec" app setting, compared case-insensitively to "YES". A missing
		/// key yields null and counts as false.
		/// </summary>
		private static bool StandAlone()
		{
			return (System.Configuration.ConfigurationManager.AppSettings.Get("ModeSansEchec")?.ToUpper() == "YES");
		}
		#region Helpers
		#region GetSecureStringFromString
		/// <summary>
		/// Conversion d'une chaine non protégée vers un secureString
		/// </summary>
		/// <param name="chaine"></param>
		/// <returns></returns>
		public static SecureString GetSecureStringFromString(string chaine)
		{
			if (String.IsNullOrEmpty(chaine))
			{
				return null;
			}
			// utilisation d'un networkcredential pour convertir en SecureString
			NetworkCredential cred = new NetworkCredential("", chaine);
			// MakeReadOnly lets callers pass the result around without it being modified. Null or
			// empty input returns null, not an empty SecureString.
			SecureString secure = cred.SecurePassword;
			secure.MakeReadOnly();
			return secure;
		}
		#endregion GetSecureStringFromString

		#region GetStringFromSecureString
		/// <summary>
		/// Conversion d'une chaine protégée vers une chaine en clair
		/// </summary>
		/// <param name="secure"></param>
		/// <returns></returns>
		public static string GetStringFromSecureString(SecureString secure)
		{
			// An empty SecureString returns null, the same as a null one.
			if (secure == null || secure.Length == 0)
			{
				return null;
			}
			// utilisation d'un networkcredential pour récupérer la chaine et ne pas laisser trainer le secureString
			// Comme on n'a pas le contrôle sur le process de GC, l'assurance de la protection de la chaine n'est donc pas absolue
			NetworkCredential cred = new NetworkCredential("", secure);
			return cred.Password;
		}
		#endregion GetStringFromSecureString
		#region GetSecureStringFromByteArray
		/// <summary>
		/// Conversion de tableau de byte en secureString, pour transmission en sécurité entre domaines (seulement des types primitifs, sinon code non portable)
		/// </summary>
		/// <param name="buffer"></param>
		/// <returns></returns>
		private static SecureString GetSecureStringFromByteArray(byte[] buffer)
		{
			if (buffer == null || buffer.Length == 0)
			{
				return null;
			}
			// Unlike GetSecureStringFromString, the result is not made read-only.
			SecureString retour = new SecureString();
			foreach (char c in System.Text.Encoding.Default.GetString(buffer))
			{
				// Zero characters are dropped. The bytes are read back with Encoding.Default, the
				// encoding GetByteArrayFromSecureString uses.
				if (c != 0)
				{
					retour.AppendChar(c);
				}
			}
			return retour;
		}
		#endregion GetSecureStringFromByteArray
		#region GetByteArrayFromSecureString
		/// <summary>
		/// Conversion de secureString en tableau de byte, pour transmission en sécurité entre domaines (seulement des types primitifs, sinon code non portable)
		/// </summary>
		/// <param name="secure"></param>
		/// <returns></returns>
		private static byte[] GetByteArrayFromSecureString(SecureString secure)
		{
			if (secure == null || secure.Length == 0)
			{
				return null;
			}
			// Encoding.Default is the machine's ANSI code page, so characters outside it are lost
			// or replaced before the bytes cross domains.
			string chaine = new NetworkCredential("", secure).Password;
			return System.Text.Encoding.Default.GetBytes(chaine);
		}
		#endregion GetByteArrayFromSecureString
		#region Gestion des domaines
		/// <summary>
		///  Création d'un nouveaux domaine pour chargement propre sans conflit des assemblies
		/// </summary>
		/// <returns></returns>
		private static AppDomain _getNewDomain()
		{
			// The new domain reuses the current evidence and setup information, so it resolves
			// assemblies from the same base directory.
			return AppDomain.CreateDomain("main", AppDomain.CurrentDomain.Evidence, AppDomain.CurrentDomain.SetupInformation);
		}
		/// <summary>
		/// Retourne le path d'une DLL située dans le même répertoire 
		/// </summary>
		/// <param name="assemblyName"></param>
		/// <returns></returns>
		private static string _getAssemblyName(string assemblyName)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyName);
		}
		/// <summary>
		/// Fermeture promissoire d'un domain permettant de libérer les ressources
		/// </summary>
		/// <param name="domain"></param>
		private static void _releaseDomain(AppDomain domain)
		{
			AppDomain.Unload(domain);
		}
		#endregion
		#endregion Helpers

		#region Contôle de version pour mise à niveau automatique
		/// <summary>
		/// Appel du wrapper de la classe VerifieMigrationVersion
		/// </summary>
		/// <param name="applicationProductVersion"></param>
		public static bool VerifieMigrationVersion(string applicationProductVersion)
		{
			AppDomain _Domain = _getNewDomain();
			try
			{
				object wrapper = null; 
				// In stand-alone mode Loader is taken from this assembly by its full name.
				// Otherwise it is created from DSMigrationHelper.dll next to the executable.
				if (StandAlone())
				{
					wrapper = _Domain.CreateInstanceAndUnwrap(typeof(Loader).Assembly.FullName, typeof(Loader).FullName);
				}
				else
				{	// the dll and exe are in the same location
					wrapper = _Domain.CreateInstanceFromAndUnwrap(_getAssemblyName("DSMigrationHelper.dll"), "DSMigrationHelper.Loader");
				}
				// Any non-bool or null result is treated as false.
				bool? versionOk = DllAccessorHelper.InvokeMethod("VerifieMigrationVersion"
					, wrapper
					, new object[] { applicationProductVersion }
				) as bool?;
				// Unloading in finally runs after the return value is computed, so the result is
				// already marshalled back before the domain goes away.
				return (versionOk.HasValue && versionOk.Value);
			}
			finally
			{
				_releaseDomain(_Domain);
			}
		}
		#endregion


		#region Cache paie
		public static List<string> ChargeCachePaie(bool creation, object typeSGBDobj, string fichierSdf, string serveur, string baseDonnees, string login, System.Security.SecureString motPasse, bool SSPI, ref string message)
		{
			AppDomain _Domain = _getNewDomain();
			try
			{
				// Only primitive arrays are passed across the domain boundary. The password is
				// converted to ANSI bytes, and a null or empty password becomes null.
				byte[] _motPasse = GetByteArrayFromSecureString(motPasse);
				object wrapper = null;
				if (StandAlone())
				{
					wrapper = _Domain.CreateInstanceAndUnwrap(typeof(Loader).Assembly.FullName, typeof(Loader).FullName);
				}
				else
				{	// the dll and exe are in the same location
					wrapper = _Domain.CreateInstanceFromAndUnwrap(_getAssemblyName("DSMigrationHelper.dll"), "DSMigrationHelper.Loader");
				}

				// The message argument is copied into the object array; the callee's change is read
				// back from it into the caller's ref variable.
				object[] args = new object[] { creation, typeSGBDobj, fichierSdf, serveur, baseDonnees, login, _motPasse, SSPI, message };
				List<string> tables = (List<string>)DllAccessorHelper.InvokeMethod("ChargeCachePaie"
					, wrapper
					, args
				);
				message = args[8] as string;
				return tables;
			}
			finally
			{
				_releaseDomain(_Domain);
			}
		}

		/// <summary>
		/// The identifier is sent as bytes, and the byte result is rebuilt into a SecureString. A
		/// null or empty result returns null.
		/// </summary>
		public static SecureString CalculeDeclarationFromIdDs(SecureString idDs)
		{
			AppDomain _Domain = _getNewDomain();
			try
			{
				byte[] _idDs = GetByteArrayFromSecureString(idDs);
				object wrapper = null;
				if (StandAlone())
				{
					wrapper = _Domain.CreateInstanceAndUnwrap(typeof(Loader).Assembly.FullName, typeof(Loader).FullName);
				}
				else
				{	// the dll and exe are in the same location
					wrapper = _Domain.CreateInstanceFromAndUnwrap(_getAssemblyName("DSMigrationHelper.dll"), "DSMigrationHelper.Loader");
				}
				return GetSecureStringFromByteArray(
					DllAccessorHelper.InvokeMethod("CalculeDeclarationFromIdDs"
						, wrapper
						, new object[] { _idDs }) as byte[]);
			}
			finally
			{
				_releaseDomain(_Domain);
			}
		}

		/// <summary>
		/// Returns the connection string as a SecureString rebuilt from the bytes returned by the
		/// other domain.
		/// </summary>
		public static SecureString GetSqlCEConnexion(string nomFichier, SecureString motPasse)
		{
			AppDomain _Domain = _getNewDomain();
			try
			{
				byte[] _motPasse = GetByteArrayFromSecureString(motPasse);
				object wrapper = null;
				if (StandAlone())
				{
					wrapper = _Domain.CreateInstanceAndUnwrap(typeof(Loader).Assembly.FullName, typeof(Loader).FullName);
				}
				else
				{	// the dll and exe are in the same location
					wrapper = _Domain.CreateInstanceFromAndUnwrap(_getAssemblyName("DSMigrationHelper.dll"), "DSMigrationHelper.Loader");
				}
				return GetSecureStringFromByteArray(
					DllAccessorHelper.InvokeMethod("GetSqlCEConnexion"
						, wrapper
						, new object[] { nomFichier, _motPasse }) as byte[]);
			}
			finally
			{
				_releaseDomain(_Domain);
			}
		}
		/// <summary>
		/// The returned object must be marshallable by value or by reference, because the domain it
		/// came from is unloaded before the caller uses it.
		/// </summary>
		public static System.Object TypeSGBD_SQLServerCE()
		{
			AppDomain _Domain = _getNewDomain();
			try
			{
				object wrapper = null;
				if (StandAlone())
				{
					wrapper = _Domain.CreateInstanceAndUnwrap(typeof(Loader).Assembly.FullName, typeof(Loader).FullName);
				}
				else
				{	// the dll and exe are in the same location
					wrapper = _Domain.CreateInstanceFromAndUnwrap(_getAssemblyName("DSMigrationHelper.dll"), "DSMigrationHelper.Loader");
				}
				return DllAccessorHelper.InvokeMethod("TypeSGBD_SQLServerCE" 	, wrapper);
			}
			finally
			{
				_releaseDomain(_Domain);
			}
		}
		public static System.Object TypeSGBD_SQLServer2005()
		{
			AppDomain _Domain = _getNewDomain();
			try
			{
				object wrapper = null;
				if (StandAlone())
				{
					wrapper = _Domain.CreateInstanceAndUnwrap(typeof(Loader).Assembly.FullName, typeof(Loader).FullName);
				}
				else
				{	// the dll and exe are in the same location
					wrapper = _Domain.CreateInstanceFromAndUnwrap(_getAssemblyName("DSMigrationHelper.dll"), "DSMigrationHelper.Loader");
				}
				return DllAccessorHelper.InvokeMethod("TypeSGBD_SQLServer2005" 	, wrapper);
			}
			finally
			{
				_releaseDomain(_Domain);
			}
		}
		/// <summary>
		/// A null result, or a result of another type, yields null.
		/// </summary>
		public static List<string> TablesPaie()
		{
			AppDomain _Domain = _getNewDomain();
			try
			{
				object wrapper = null;
				if (StandAlone())
				{
					wrapper = _Domain.CreateInstanceAndUnwrap(typeof(Loader).Assembly.FullName, typeof(Loader).FullName);
				}
				else
				{	// the dll and exe are in the same location
					wrapper = _Domain.CreateInstanceFromAndUnwrap(_getAssemblyName("DSMigrationHelper.dll"), "DSMigrationHelper.Loader");
				}
				return DllAccessorHelper.InvokeMethod("TablesPaie" 	, wrapper) as List<string>;
			}
			finally
			{
				_releaseDomain(_Domain);
			}
		}
		#endregion
	}
}
