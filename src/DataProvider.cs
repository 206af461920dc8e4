/*
 * Reads and writes the Parameter and SFTPUser tables that hold the server's settings and user
 * accounts. Each method builds SQL text and hands it to DatabaseConnection to run. Every caller
 * value is wrapped in single quotes after each quote in it is doubled. Parameter updates also go
 * to EnvironmentParameters, so the in-memory value follows the stored one. updateFreshDB fills in
 * a default root folder whenever the stored one is empty.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace SFTPServer
{
    class DataProvider
    {
        DatabaseConnection dbc = new DatabaseConnection();
        EnvironmentParameters ep = new EnvironmentParameters();
        ErrorLogger el = new ErrorLogger();
        GlobalFunctions gf = new GlobalFunctions();

        /// <summary>
        /// Doubles every single quote so the value stays one SQL string literal; for example it's
        /// becomes it''s. Null comes back as null, and string concatenation in the callers turns
        /// that into the empty literal ''.
        /// </summary>
        private static string sqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        internal void updateLicense(string myLicense)
        {
            myLicense = myLicense.Replace("'", "''");
            string sSQL = "UPDATE Parameter SET VALUE = '" + myLicense + "' WHERE Parameter = 'LicenseKey'";
            dbc.WriteToDB(sSQL);
        }

        internal DataTable getParameters()
        {
            string sSQL = "SELECT * FROM Parameter ORDER BY SortOrder ASC";
            return dbc.ReadFromDB(sSQL);
        }

        /// <summary>
        /// Only the first row is read, so the named parameter must exist; an empty result makes
        /// Rows[0] throw. Values of Type Password are stored encrypted and come back decrypted. An
        /// empty stored value, or one that fails to decrypt, gives an empty string instead of an
        /// exception.
        /// </summary>
        internal string getParameter(string Parameter)
        {
            string sSQL = "SELECT * FROM Parameter WHERE Parameter = '" + sqlEscape(Parameter) + "'";
            DataTable dt = new DataTable();
            dt = dbc.ReadFromDB(sSQL);
            if (dt.Rows[0]["Type"].ToString() == "Password")
            {
                string sValue = dt.Rows[0]["Value"].ToString();
                string sReturnValue = "";
                if (sValue != "")
                {
                    try
                    {
                        sReturnValue = CryptorEngine.DecryptParameter(sValue, true);
                    }
                    catch
                    { }
                }
                return sReturnValue;
            }
            else
                return dt.Rows[0]["Value"].ToString();
        }

        internal DataTable getVisibleParameters()
        {
            // Works like getParameters but leaves out rows whose Type is Hidden, keeping the same
            // SortOrder.
            string sSQL = "SELECT * FROM Parameter WHERE Type <> 'Hidden' ORDER BY SortOrder ASC";
            return dbc.ReadFromDB(sSQL);
        }

        internal void UpdateParameter(string Parameter, string Value)
        {
            // The in-memory value is set first, so if the database write then throws,
            // EnvironmentParameters already holds the new value.
            ep.setParameter(Parameter, Value, false);
            string sSQL = "UPDATE Parameter SET Value = '" + sqlEscape(Value) + "' WHERE Parameter = '" + sqlEscape(Parameter) + "'";
            dbc.WriteToDB(sSQL);
        }

        internal void updateFreshDB()
        {
            #region RootPath
            string sSQL = "SELECT Value FROM Parameter WHERE Parameter = 'SFTPServerRootPath'";
            string rp = dbc.ReadValueFromDB(sSQL);
            // Runs only while the stored root path is empty. For example, a StartupPath of App
            // gives App\SFTProot, which is created if absent. That path is then saved to the
            // parameter and to EnvironmentParameters, and, because the UPDATE has no WHERE clause,
            // to the RootPath of every SFTPUser row.
            if (rp == "")
            {
                rp = ep.getParameter("StartupPath");
                rp = Path.Combine(rp, "SFTProot");

                if (!Directory.Exists(rp))
                {
                    Directory.CreateDirectory(rp);
                }

                sSQL = "UPDATE Parameter SET Value = '" + sqlEscape(rp) + "' WHERE Parameter = 'SFTPServerRootPath'";
                dbc.WriteToDB(sSQL);
                ep.setParameter("SFTPServerRootPath", rp, false);

                sSQL = "UPDATE SFTPUser SET RootPath = '" + sqlEscape(rp) + "'";
                dbc.WriteToDB(sSQL);
            }
            #endregion
        }

        internal DataTable getSFTPUsers()
        {
            string sSQL = "SELECT * FROM SFTPUser";
            return dbc.ReadFromDB(sSQL);
        }

        internal void deleteSFTPUser(string SFTPUserID)
        {
            string sSQL = "DELETE FROM SFTPUser WHERE SFTPUserID = '" + sqlEscape(SFTPUserID) + "'";
            dbc.WriteToDB(sSQL);
        }

        internal DataTable getSFTPUser(string SFTPUserID)
        {
            string sSQL = "SELECT * FROM SFTPUser WHERE SFTPUserID = '" + sqlEscape(SFTPUserID) + "'";
            return dbc.ReadFromDB(sSQL);
        }

        internal void AddSFTPUser(string Username, string Password, string RootPath, string Permissions)
        {
            // SFTPUserID is not in the column list, so the table supplies it. Password is stored
            // exactly as passed in, apart from the doubled quotes.
            string sSQL = "INSERT INTO SFTPUser (Username, Password, RootPath, Permissions) VALUES ('" + sqlEscape(Username) + "','" + sqlEscape(Password) + "','" + sqlEscape(RootPath) + "','" + sqlEscape(Permissions) + "');";

            dbc.WriteToDB(sSQL);
        }

        internal void UpdateSFTPUser(string SFTPUserID, string Username, string Password, string RootPath, string Permissions)
        {
            // Overwrites all four columns of the row whose SFTPUserID matches. An ID with no
            // matching row changes nothing.
            string sSQL = "UPDATE SFTPUser SET Username = '" + sqlEscape(Username) + "', Password = '" + sqlEscape(Password) + "', RootPath = '" + sqlEscape(RootPath) + "', Permissions = '" + sqlEscape(Permissions) + "' WHERE SFTPUserID = '" + sqlEscape(SFTPUserID) + "'";

            dbc.WriteToDB(sSQL);
        }
    }
}
