/*
 * Wraps a component instance created from an assembly file in the application's base directory and
 * forwards each call to it by member name through DllAccessorHelper. The instance is created on
 * first use of Migration and reused afterwards. Deriving from MarshalByRefObject lets callers in
 * another application domain use it through a proxy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace DSMigrationBase
{
    public class Loader : MarshalByRefObject
    {
        private object _migration = null;

        /// <summary>
        /// Loads the assembly and creates the instance only while the cached field is null;
        /// CreateInstance gives null if the type is absent, so loading is tried again on the next
        /// access.
        /// </summary>
        protected object Migration
        {
            get
            {
                if (_migration == null)
                {
                    Assembly assembly = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sage.Paie.Orchestra.Bizlog.dll"));
                    _migration = assembly.CreateInstance("Sage.Paie.Orchestra.Bizlog.Administration.MigrationTypeBD");
                }
                return _migration;
            }
        }

        /// <summary>
        /// Compares the component's Version property by exact string equality; any mismatch,
        /// including a null property, shows a message box and returns false.
        /// </summary>
        public bool VerifieMigrationVersion(string version)
        {
            string v = DllAccessorHelper.GetProperty("Version", Migration) as string;
            if (v != version)
            {
                MessageBox.Show(String.Format("Mauvaise version de l'outil de migration :\r\n\tVersion de l'outil : {0}\r\n\tVersion attendue : {1}", version, v));
                return false;
            }
            return true;
        }

        public List<String> ChargeCachePaie(bool creation, object typeSGBDobj, string fichierSdf, string serveur, string baseDonnees, string login, byte[] motPasse, bool SSPI, ref string message)
        {
            // The message is passed in the argument array, and the component's change to it is
            // read back from there into the caller's ref argument.
            object[] args = new object[] { creation, typeSGBDobj, fichierSdf, serveur, baseDonnees, login, motPasse, SSPI, message };
            // A direct cast, so a result of another type throws InvalidCastException, whereas the
            // as casts in the other methods yield null.
            List<string> tables = (List<string>)DllAccessorHelper.InvokeMethod("ChargeCachePaie", Migration, args);
            message = args[8] as string;
            return tables;
        }

        public byte[] GetSqlCEConnexion(string nomFichier, byte[] motPasse)
        {
            return DllAccessorHelper.InvokeMethod("GetSqlCEConnexion", Migration, nomFichier, motPasse) as byte[];
        }

        /// <summary>
        /// Returned as object so callers can pass it back to ChargeCachePaie as typeSGBDobj.
        /// </summary>
        public object TypeSGBD_SQLServerCE()
        {
            return DllAccessorHelper.GetProperty("TypeSGBD_SQLServerCE", Migration);
        }

        public object TypeSGBD_SQLServer2005()
        {
            return DllAccessorHelper.GetProperty("TypeSGBD_SQLServer2005", Migration);
        }

        public List<String> TablesPaie()
        {
            return DllAccessorHelper.InvokeMethod("TablesPaie", Migration) as List<string>;
        }

        public Byte[] CalculeDeclarationFromIdDs(Byte[] idDs)
        {
            return DllAccessorHelper.InvokeMethod("CalculeDeclarationFromIdDs", Migration, idDs) as Byte[];
        }
    }
}
