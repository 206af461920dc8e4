/*
 * Holds named string settings in one static dictionary that every instance shares, guarded by one
 * lock. loadParametersFromDB builds a DatabaseConnection whose constructor reads DBType and the
 * database settings from this dictionary, so those must be stored first. Password rows are
 * decrypted with DecryptParameter, and a value that fails to decrypt is stored as "".
 */
using System;
using System.Collections.Generic;

namespace SFTPServer
{
    class EnvironmentParameters
    {
        // Dictionary for holding details about process
        public static Dictionary<string, string> ParametersDictionary = new Dictionary<string, string>();

        // Lock object
        private static object lockThis = new object();
        
        public void loadParametersFromDB()
        {
            DatabaseConnection dc = new DatabaseConnection();
            // Rows are applied in SortOrder, so a later row with the same Parameter name
            // overwrites an earlier one.
            System.Data.DataTable dt = dc.ReadFromDB("SELECT * FROM Parameter ORDER BY SortOrder ASC");

            foreach (System.Data.DataRow dr in dt.Rows)
            {
                if (dr["Type"].ToString() == "Password")
                {
                    string passConvert = dr["Value"].ToString();
                    string Password = "";

                    if (passConvert != "")
                    {
                        try
                        {
                            Password = CryptorEngine.DecryptParameter(passConvert, true);
                        }
                        catch { }
                    }

                    setParameter(dr["Parameter"].ToString(), Password); 
                }   
                else
                {
                    setParameter(dr["Parameter"].ToString(), dr["Value"].ToString());
                }                               
            }            
        }
        

        public string getParameter(string myParameter)
        {
            lock (lockThis)
            {
                // The indexer throws KeyNotFoundException for a name that was never set.
                return ParametersDictionary[myParameter];
            }
        }

        
        public void setParameter(string myParameter, string myValue, bool isPassword=false)
        {
            // Add encryption if required
            if (isPassword == true)
            {
                // With isPassword the value is stored encrypted, unlike the Password rows loaded
                // from the database, which are stored decrypted.
                myValue = CryptorEngine.EncryptParameter(myValue, true);
            }

            // Add a LOCK
            lock (lockThis)
            {
                ParametersDictionary[myParameter] = myValue;
            }
        }
    }
}
