/*
 * Loads a business-logic assembly from the application base directory on first use and forwards
 * version checks, cache loading, connection and declaration requests to one instance created from
 * it, all through the reflection helper. As a MarshalByRefObject, a Loader can be called across an
 * application domain boundary through a proxy, so the assembly loads in the domain that holds the
 * Loader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace DSMigrationHelper
{
    public class Loader : MarshalByRefObject
    {
        #region Bizlog

        private Object _migration;
        protected Object Migration
        {
            get
            {
                // Loading happens once per Loader; if CreateInstance finds no such type it returns
                // null, and the next access loads again.
                if(_migration == null)
                {
                    Assembly bizlog = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sage.Paie.Orchestra.Bizlog.dll"));
                    _migration = bizlog.CreateInstance("Sage.Paie.Orchestra.Bizlog.Administration.MigrationTypeBD");
                }
                return _migration;
            }
        }

        #endregion

        public Boolean VerifieMigrationVersion(String version)
        {
            // A missing Version property yields null, which differs from any non-null version
            // passed in, so the check fails.
            String dllVersion = DSMigrationBase.DllAccessorHelper.GetProperty("Version", this.Migration) as String;
            if(dllVersion != version)
            {
                // The first value is the version passed in, the second the one read from the
                // loaded library.
                MessageBox.Show("Mauvaise version de l'outil de migration :\r\n\tVersion de l'outil : " + version + "\r\n\tVersion attendue : " + dllVersion);
                return false;
            }
            return true;
        }

        public List<String> ChargeCachePaie(Boolean creation, Object typeSGBDobj, String fichierSdf, String serveur, String baseDonnees, String login, Byte[] motPasse, Boolean SSPI, ref String message)
        {
            // The ref message is passed inside the params array, and the value set by the library
            // is copied back from it to the caller's message.
            Object[] args = new Object[] { creation, typeSGBDobj, fichierSdf, serveur, baseDonnees, login, motPasse, SSPI, message };
            List<String> tables = (List<String>)DSMigrationBase.DllAccessorHelper.InvokeMethod("ChargeCachePaie", this.Migration, args);
            // Index 8 is the ninth argument, where the library's ref parameter wrote its value.
            message = args[8] as String;
            return tables;
        }

        public Byte[] GetSqlCEConnexion(String nomFichier, Byte[] motPasse)
        {
            // Null comes back when the method is missing, no overload accepts the arguments, or
            // the result is not a byte array.
            return DSMigrationBase.DllAccessorHelper.InvokeMethod("GetSqlCEConnexion", this.Migration, nomFichier, motPasse) as Byte[];
        }

        public Object TypeSGBD_SQLServerCE()
        {
            return DSMigrationBase.DllAccessorHelper.GetProperty("TypeSGBD_SQLServerCE", this.Migration);
        }
        public Object TypeSGBD_SQLServer2005()
        {
            return DSMigrationBase.DllAccessorHelper.GetProperty("TypeSGBD_SQLServer2005", this.Migration);
        }

        public List<String> TablesPaie()
        {
            //Renvoie la liste des tables qui seront migrer
            return DSMigrationBase.DllAccessorHelper.InvokeMethod("TablesPaie", this.Migration) as List<String>;
        }

        public Byte[] CalculeDeclarationFromIdDs(Byte[] idDs)
        {
            return DSMigrationBase.DllAccessorHelper.InvokeMethod("CalculeDeclarationFromIdDs", this.Migration, idDs) as Byte[];
        }
    }
}
