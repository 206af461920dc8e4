/*
 * Runs SQL against the application database, which is either a SQLite file or a SQL Server
 * database, as chosen by the DBType setting read from the shared parameter dictionary when an
 * instance is built. Every call opens its own connection, runs the statement and closes the
 * connection again. On the SQLite side the execution step sits between gf.LockDB and gf.UnlockDB.
 * Errors go to el.WriteError; a failure to reach the database is retried through waitToRetry,
 * while a failing statement is mostly logged and not rerun. The last four methods ignore the
 * stored settings, build a SQL Server connection string from their own arguments and report to a
 * step log with the password masked.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.IO;
using System.Data;
using System.Data.SQLite;
using Rebex.Net;
using System.Collections;
using System.Threading;

namespace SFTPServer
{
    class DatabaseConnection
    {
        /// <summary>
        /// Every EnvironmentParameters instance reads and writes the same static dictionary, so
        /// this field sees settings stored anywhere in the process.
        /// </summary>
        EnvironmentParameters ep = new EnvironmentParameters();
        ErrorLogger el = new ErrorLogger();
        GlobalFunctions gf = new GlobalFunctions();

        /// <summary>
        /// Filled once by the constructor; which of these are set depends on DBType, and the rest
        /// stay empty.
        /// </summary>
        string DBFile = "";
        string DBType = "";
        string DBServer = "";
        string DBDatabase = "";
        string DBUser = "";
        string DBPassword = "";
        string DBTrusted = "";
        string DBConnectionString = "";

        // A connection that fails is tried again at most this many times, a second apart
        const int MaxRetries = 3;

        /// <summary>
        /// Each getParameter call throws KeyNotFoundException if that setting has not been stored
        /// yet, so DBType and the settings for the chosen type must be in the dictionary before an
        /// instance is made.
        /// </summary>
        public DatabaseConnection()
        {
            // Read configuration file
            DBType = ep.getParameter("DBType");
            if (DBType == "SQLite")
            {
                DBFile = ep.getParameter("DBFile");
            }
            else if (DBType == "SQLServer")
            {
                DBServer = ep.getParameter("DBServer");
                DBDatabase = ep.getParameter("DBDatabase");
                DBUser = ep.getParameter("DBUser");
                DBPassword = ep.getParameter("DBPassword");
                DBTrusted = ep.getParameter("DBTrusted");

                // An empty password or DBTrusted "Y" selects integrated security and leaves DBUser
                // out; for example server S and database D give
                // "server=S;database=D;trusted_connection=true".
                if (DBPassword == "" || DBTrusted == "Y")
                {
                    DBConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";trusted_connection=true";
                }
                else
                {
                    DBConnectionString = "user id=" + DBUser + ";password=" + DBPassword + ";server=" + DBServer + ";database=" + DBDatabase;
                }

                // The built string is written back to the shared dictionary, so once any instance
                // has been built, other code can read it with getParameter("DBConnectionString").
                ep.setParameter("DBConnectionString", DBConnectionString);
            }
        }

        // Getters
        public string getConnectionString() {
            return DBConnectionString;
        }

        // Hide the password of a connection string for logging
        private string HideConnectionPassword(string ConnectionString, string DBPassword)
        {
            if (DBPassword == null || DBPassword == "")
            {
                return ConnectionString;
            }

            // The password is matched only when a semicolon follows it, as in the strings built
            // here: "user id=u;password=p1;server=s;database=d" becomes "user
            // id=u;password=*****;server=s;database=d". A trusted string has no password part and
            // comes back unchanged.
            return ConnectionString.Replace(";password=" + DBPassword + ";", ";password=*****;");
        }

        // Waits a second before a retry; false once the retries are used up
        private bool waitToRetry(int Retry)
        {
            // Retry counts the retries already made: 0, 1 and 2 sleep and allow one more attempt,
            // and 3 stops. A call started with the default 0 therefore runs at most four times
            // (the first attempt plus three retries), with about three seconds of waiting in all.
            if (Retry >= MaxRetries)
            {
                return false;
            }

            Thread.Sleep(1000);
            return true;
        }

        // Function to check if DB can be accessed OK       
        public bool CheckConnection()
        {
            SQLiteConnection sql_con;
            SqlConnection connection;
            bool ReturnValue;

            // Check if a DB file exists (only valid for SQLite DB)
            if (DBType == "SQLite")
            {
                // The file check comes first, so a missing file is reported by name instead of
                // being handed to Open.
                if (File.Exists(DBFile) == true)
                {
                    // Check connection can be established
                    try
                    {
                        sql_con = new SQLiteConnection("Data Source=" + DBFile);
                        sql_con.Open();
                        sql_con.Close();

                        ReturnValue = true;
                    }
                    catch (Exception exp)
                    {
                        el.WriteError("Error: CheckConnection: " + exp.Message.ToString());
                        el.WriteError("Error: CheckConnection: Could not connect to DB " + DBFile + ".");
                        ReturnValue = false;
                    }
                }
                else
                {
                    el.WriteError("Error: CheckConnection: Database file (" + DBFile + ") does not exist.");
                    return false;
                }
            }
            else if (DBType == "SQLServer")
            {
                // The test is only whether Open succeeds; no statement is run.
                try
                {
                    connection = new SqlConnection(DBConnectionString);
                    connection.Open();
                    connection.Close();

                    ReturnValue = true;
                }
                catch (Exception exp)
                {
                    el.WriteError("Error: CheckConnection: " + exp.Message.ToString());
                    el.WriteError("Error: CheckConnection: Could not connect to DB.");
                    ReturnValue = false;
                }
            }
            else
            {
                // Only this method rejects an unknown DBType; the read and write methods send any
                // type other than SQLite to the SQL Server branch, where DBConnectionString is
                // still empty.
                el.WriteError("Error: CheckConnection: Unknown DBType (" + DBType + ") in connection.ini.");
                return false;
            }

            return ReturnValue;
        }


        // Write things to DB
        public void WriteToDB(string SQL, int Retry = 0)
        {
            // The SQLite path has two layers: the outer catch covers creating and opening the
            // connection and retries through waitToRetry, and the inner catch covers running the
            // statement.
            if (DBType == "SQLite")
            {
                try
                {
                    SQLiteConnection sql_con = new SQLiteConnection("Data Source=" + DBFile);
                    sql_con.Open();
                    SQLiteCommand myCommand = new SQLiteCommand(sql_con);
                    myCommand.CommandText = SQL;
                    // A CommandTimeout of 0 lets the command wait without a time limit.
                    myCommand.CommandTimeout = 0;

                    try
                    {
                        // gf.UnlockDB is called on both the success and the failure path, so each
                        // LockDB made here is paired with one UnlockDB.
                        gf.LockDB();
                        myCommand.ExecuteReader();
                        gf.UnlockDB();
                    }
                    catch (Exception exp)
                    {
                        gf.UnlockDB();

                        // Only an error whose message contains "locked" is rerun. It is rerun at
                        // once, without the one-second wait and with Retry back at its default of
                        // 0. Any other statement error is logged and that SQL is dropped.
                        if (exp.Message.ToString().IndexOf("locked") > -1)
                        {
                            el.WriteError("Error: WriteToDB: DB Locked. Retrying write to DB.");
                            WriteToDB(SQL);
                        }
                        else
                        {
                            el.WriteError("Error: WriteToDB: " + exp.Message.ToString());
                            el.WriteError("Error: WriteToDB: Could not write SQL to DB \"" + SQL + "\".");
                        }
                    }

                    // Reached after success and after a logged statement error alike; a rerun made
                    // by the inner catch used a connection of its own, and this one is still
                    // closed here.
                    sql_con.Close();
                }
                catch (Exception exp)
                {
                    el.WriteError("Error: WriteToDB: " + exp.Message.ToString());
                    // Retry + 1 carries the count into the new call; for example, a first failure
                    // with Retry 0 sleeps one second and calls again with Retry 1.
                    if (waitToRetry(Retry))
                    {
                        el.WriteError("Error: WriteToDB: Retrying write to DB.");
                        WriteToDB(SQL, Retry + 1);
                    }
                }
            }
            else
            {
                // This branch has no LockDB calls and no "locked" check. A failing statement is
                // logged once, and only a failure to create or open the connection is retried.
                try
                {
                    SqlConnection connection = new SqlConnection(DBConnectionString);
                    connection.Open();

                    SqlCommand myCommand = new SqlCommand(SQL, connection);
                    myCommand.CommandTimeout = 0;

                    try
                    {
                        myCommand.ExecuteReader();
                    }
                    catch (Exception exp)
                    {
                        el.WriteError("Error: " + exp.Message.ToString());
                        el.WriteError("Error: Could not write to DB SQL \"" + SQL + "\".");
                    }

                    connection.Close();
                }
                catch (Exception exp)
                {
                    el.WriteError("Error: " + exp.Message.ToString());
                    if (waitToRetry(Retry))
                    {
                        el.WriteError("Error: Retrying write to DB.");
                        WriteToDB(SQL, Retry + 1);
                    }
                }
            }
        }


        // Write multiple queries to DB
        public void WriteQueriesToDB(ArrayList Queries, int Retry = 0)
        {
            if (DBType == "SQLite")
            {
                // All queries share one connection and one transaction, inside one LockDB/UnlockDB
                // pair. Every element of Queries must be a string, because foreach casts each one
                // and any other element throws into the outer catch.
                SQLiteConnection sql_con = new SQLiteConnection("Data Source=" + DBFile);
                try
                {
                    sql_con.Open();

                    SQLiteCommand myCommand = sql_con.CreateCommand();
                    gf.LockDB();
                    SQLiteTransaction mytransaction = sql_con.BeginTransaction();

                    // A query that throws is logged and skipped and the loop moves on, so the
                    // commit keeps every query that succeeded; an empty list commits an empty
                    // transaction.
                    foreach (string SQL in Queries)
                    {
                        try
                        {
                            myCommand.CommandText = SQL;
                            myCommand.ExecuteNonQuery();
                        }
                        catch (Exception exp)
                        {
                            el.WriteError("Error: WriteQueriesToDB: " + exp.Message.ToString());
                            el.WriteError("Error: WriteQueriesToDB: Could not write SQL to DB \"" + SQL + "\"");
                        }
                    }

                    mytransaction.Commit();

                    gf.UnlockDB();

                    myCommand.Dispose();

                    sql_con.Close();
                }
                catch (Exception exp)
                {
                    gf.UnlockDB();
                    sql_con.Close();

                    el.WriteError("Error: WriteQueriesToDB: " + exp.Message.ToString());
                    // The retry resends the whole Queries list.
                    if (waitToRetry(Retry))
                    {
                        el.WriteError("Error: WriteQueriesToDB: Retrying write queries to DB");
                        WriteQueriesToDB(Queries, Retry + 1);
                    }
                }
            }
            else
            {
                // SQL Server writes are committed in batches: Counter counts successful statements
                // in the open transaction, and once it passes 1000 that transaction is committed
                // and a new one is begun on the same command.
                int Counter = 0;
                // Queries read so far, and those of them already committed, so that a retry
                // writes only the queries after the last commit
                int Position = 0;
                int Committed = 0;
                SqlConnection connection = new SqlConnection(DBConnectionString);
                try
                {
                    connection.Open();

                    SqlCommand MyCommand = new SqlCommand("", connection);
                      
                    SqlTransaction transaction = connection.BeginTransaction();
                    MyCommand.Transaction = transaction;

                    foreach (string SQL in Queries)
                    {
                        // Position counts every query, failed ones included, so Committed is an
                        // index into Queries and not a count of successes.
                        Position++;
                        try
                        {	
                            MyCommand.CommandText = SQL;
                            MyCommand.ExecuteNonQuery();
                            Counter++;

                            // The commit follows the 1001st successful statement. With 2500
                            // queries that all succeed, commits happen at Position 1001 and 2002,
                            // and the Commit after the loop covers the last 498.
                            if (Counter > 1000)
                            {
                                transaction.Commit();
                                Committed = Position;
                                transaction = connection.BeginTransaction();
                                MyCommand.Transaction = transaction; 
                                Counter = 0;
                            }
                        }
                        catch (Exception exp)
                        {
                            // A failing statement is logged and skipped, and the loop continues
                            // with the next query.
                            el.WriteError("Error: WriteQueriesToDB: " + exp.Message.ToString());
                            el.WriteError("Error: WriteQueriesToDB: Could not write SQL to DB \"" + SQL + "\"");
                        }
                    }

                    transaction.Commit();
                    MyCommand.Dispose();
                    connection.Close();

                }
                catch (Exception exp)
                {
                    connection.Close();
                    el.WriteError("Error: WriteQueriesToDB: " + exp.Message.ToString());
                    if (waitToRetry(Retry))
                    {
                        el.WriteError("Error: WriteQueriesToDB: Retrying write queries to DB");
                        // GetRange starts at Committed, so batches that are already committed are
                        // not sent again. For example, with 1500 queries and a commit at Position
                        // 1001, a failed final Commit retries with the 499 queries from index 1001
                        // on; if Open fails, Committed is 0 and the full list is resent.
                        WriteQueriesToDB(Queries.GetRange(Committed, Queries.Count - Committed), Retry + 1);
                    }
                }
            }
        }


        // Read things from the DB
        public DataTable ReadFromDB(string SQL, int Retry = 0)
        {
            if (DBType == "SQLite")
            {
                try
                {
                    SQLiteConnection sql_con = new SQLiteConnection("Data Source=" + DBFile);
                    sql_con.Open();

                    DataTable mytable = new DataTable();
                    // CaseSensitive makes string comparisons inside the returned table, such as
                    // Select filters, respect case.
                    mytable.CaseSensitive = true;
                    SQLiteCommand command = new SQLiteCommand(sql_con);
                    command.CommandText = SQL;
                    command.CommandTimeout = 0;

                    try
                    {
                        gf.LockDB();
                        SQLiteDataReader execute = command.ExecuteReader();
                        // UnlockDB is called as soon as the reader exists, before mytable.Load
                        // reads its rows.
                        gf.UnlockDB();

                        mytable.Load(execute);
                        execute.Close();
                    }
                    catch (Exception exp)
                    {
                        // As in WriteToDB, a "locked" error closes this connection, reruns the
                        // query at once with Retry back at 0 and returns that call's table. Any
                        // other error returns mytable as it stands, so a failed query and a query
                        // with no rows both give a table with no rows.
                        if (exp.Message.ToString().IndexOf("locked") > -1)
                        {
                            gf.UnlockDB();
                            el.WriteError("Error: ReadFromDB: " + exp.Message.ToString());
                            el.WriteError("Error: ReadFromDB: DB Locked. Retrying read from DB for SQL \"" + SQL + "\"");
                            sql_con.Close();
                            return ReadFromDB(SQL);
                        }
                        else
                        {
                            gf.UnlockDB();
                            el.WriteError("Error: ReadFromDB: " + exp.Message.ToString());
                            el.WriteError("Error: ReadFromDB: Could not read from DB for SQL \"" + SQL + "\"");
                        }
                    }

                    sql_con.Close();

                    return mytable;
                }
                catch (Exception exp)
                {
                    gf.UnlockDB();
                    el.WriteError("Error: ReadFromDB: " + exp.Message.ToString());
                    if (waitToRetry(Retry))
                    {
                        el.WriteError("Error: ReadFromDB: Retrying read from DB for SQL \"" + SQL + "\"");
                        return ReadFromDB(SQL, Retry + 1);
                    }
                    // After the retries are used up, a new empty table with no columns is returned
                    // instead of null.
                    return new DataTable();
                }
            }
            else
            {
                SqlConnection connection = new SqlConnection(DBConnectionString);
                // mytable is made before the try so the final catch can return it; a retry returns
                // the nested call's table instead.
                DataTable mytable = new DataTable();
                mytable.CaseSensitive = true;

                try
                {
                    connection.Open();

                    SqlCommand myCommand = new SqlCommand(SQL, connection);
                    myCommand.CommandTimeout = 0;

                    try
                    {
                        SqlDataReader execute = myCommand.ExecuteReader();
                        mytable.Load(execute);
                        execute.Close();
                    }
                    catch (Exception exp)
                    {
                        el.WriteError("Error: ReadFromDB: " + exp.Message.ToString());
                        el.WriteError("Error: ReadFromDB: Could not read from DB for SQL \"" + SQL + "\"");
                    }

                    connection.Close();

                    return mytable;
                }
                catch (Exception exp)
                {
                    el.WriteError("Error: ReadFromDB: " + exp.Message.ToString());
                    if (waitToRetry(Retry))
                    {
                        el.WriteError("Error: ReadFromDB: Retrying read from DB for SQL \"" + SQL + "\"");
                        return ReadFromDB(SQL, Retry + 1);
                    }
                    return mytable;
                }
            }
        }


        // Read a value from the DB
        public string ReadValueFromDB(string SQL, int Retry = 0)
        {
            if (DBType == "SQLite")
            {
                try
                {
                    SQLiteConnection sql_con = new SQLiteConnection("Data Source=" + DBFile);
                    sql_con.Open();

                    SQLiteCommand myCommand = new SQLiteCommand(sql_con);
                    myCommand.CommandText = SQL;
                    myCommand.CommandTimeout = 0;

                    // ReturnObject stays null if the statement throws. ExecuteScalar gives the
                    // first column of the first row: null when there is no row, and DBNull.Value
                    // for a database NULL, whose ToString is an empty string.
                    object ReturnObject = null;
                    try
                    {
                        gf.LockDB();
                        ReturnObject = myCommand.ExecuteScalar();
                        gf.UnlockDB();
                    }
                    catch (Exception exp)
                    {
                        // A "locked" error reruns the query at once with Retry back at 0 and
                        // returns that call's value.
                        if (exp.Message.ToString().IndexOf("locked") > -1)
                        {
                            gf.UnlockDB();
                            el.WriteError("Error: ReadValueFromDB: " + exp.Message.ToString());
                            el.WriteError("Error: ReadValueFromDB: DB Locked. Retrying read value SQL to DB: \"" + SQL + "\"");
                            sql_con.Close();
                            return ReadValueFromDB(SQL);
                        }
                        else
                        {
                            gf.UnlockDB();
                            el.WriteError("Error: ReadValueFromDB: " + exp.Message.ToString());
                            el.WriteError("Error: ReadValueFromDB: Could not read value from DB for SQL \"" + SQL + "\"");
                        }
                    }

                    sql_con.Close();

                    // A null skips this return and falls through to the final return "". No row, a
                    // NULL value, a failed statement and exhausted retries all yield "".
                    if (ReturnObject != null)
                    {
                        return ReturnObject.ToString();
                    }
                }
                catch (Exception exp)
                {
                    gf.UnlockDB();
                    el.WriteError("Error: ReadValueFromDB: " + exp.Message.ToString());
                    if (waitToRetry(Retry))
                    {
                        el.WriteError("Error: ReadValueFromDB: Retrying read value from DB for SQL \"" + SQL + "\"");
                        return ReadValueFromDB(SQL, Retry + 1);
                    }
                }
            }
            else
            {
                // Same pattern without locking: statement errors give "", and only connection
                // failures are retried.
                SqlConnection connection = new SqlConnection(DBConnectionString);

                try
                {
                    connection.Open();

                    SqlCommand myCommand = new SqlCommand(SQL, connection);
                    myCommand.CommandTimeout = 0;

                    object ReturnObject = null;
                    try
                    {
                        ReturnObject = myCommand.ExecuteScalar();
                    }
                    catch (Exception exp)
                    {
                        el.WriteError("Error: ReadValueFromDB: " + exp.Message.ToString());
                        el.WriteError("Error: ReadValueFromDB: Could not read value from DB for SQL \"" + SQL + "\"");
                    }

                    connection.Close();

                    if (ReturnObject != null)
                    {
                        return ReturnObject.ToString();
                    }
                }
                catch (Exception exp)
                {
                    el.WriteError("Error: ReadValueFromDB: " + exp.Message.ToString());
                    if (waitToRetry(Retry))
                    {
                        el.WriteError("Error: ReadValueFromDB: Retrying read value from DB for SQL \"" + SQL + "\"");
                        return ReadValueFromDB(SQL, Retry + 1);
                    }
                }
            }

            return "";
        }

        // Execute an SQL statement on DB and report if it succeeded
        public bool CheckQuery(string SQL)
        {
            // The statement runs once and its result is discarded; only whether it threw is
            // reported, and there is no retry.
            bool ReturnValue;

            if (DBType == "SQLite")
            {
                // The connection and command are made before the try so the catch can call
                // UnlockDB and close the connection.
                SQLiteConnection sql_con = new SQLiteConnection("Data Source=" + DBFile);

                SQLiteCommand myCommand = new SQLiteCommand(sql_con);
                myCommand.CommandText = SQL;
                myCommand.CommandTimeout = 0;

                try
                {
                    sql_con.Open();
                    gf.LockDB();
                    myCommand.ExecuteScalar();
                    gf.UnlockDB();
                    sql_con.Close();

                    ReturnValue = true;
                }
                catch (Exception exp)
                {
                    el.WriteError("Error: CheckQuery: " + exp.Message.ToString());
                    el.WriteError("Error: CheckQuery: Could not execute SQL \"" + SQL + "\"");
                    gf.UnlockDB();
                    sql_con.Close();

                    ReturnValue = false;
                }
            }
            else
            {
                SqlConnection sql_con = new SqlConnection(DBConnectionString);

                try
                {
                    sql_con.Open();

                    SqlCommand myCommand = new SqlCommand(SQL, sql_con);
                    myCommand.CommandTimeout = 0;
                    myCommand.ExecuteScalar();
                    sql_con.Close();

                    ReturnValue = true;
                }
                catch (Exception exp)
                {
                    el.WriteError("Error: CheckQuery: " + exp.Message.ToString());
                    el.WriteError("Error: CheckQuery: Could not execute SQL \"" + SQL + "\"");
                    sql_con.Close();

                    ReturnValue = false;
                }
            }

            return ReturnValue;
        }


        // Read results from SQL DB
        public DataTable GetResultsFromSQLDB(string StepLogFile, string DBServer, string DBDatabase, string DBUser, string DBPassword, string Trusted, string SQL, bool WriteToLog)
        {
            string ConnectionString = "";

            // Trusted "N" or empty selects a SQL login with DBUser and DBPassword; any other
            // value, not just "Y", selects integrated security. This differs from the constructor,
            // where DBTrusted "Y" or an empty password selects integrated security.
            if (Trusted == "N" || Trusted == "")
            {
                ConnectionString = "user id=" + DBUser + ";password=" + DBPassword + ";server=" + DBServer + ";database=" + DBDatabase;
            }
            else
            {
                ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";trusted_connection=true";
            }

            // The step log gets the connection string with its password replaced by asterisks.
            el.WriteStepLog(StepLogFile, "Using connection string \"" + HideConnectionPassword(ConnectionString, DBPassword) + "\".", WriteToLog);

            DataTable ResultDT = new DataTable();
            SqlConnection connection = new SqlConnection(ConnectionString);

            try
            {
                // Every step from Open to Load is in one try, so any failure goes straight to the
                // catch; there is no retry.
                connection.Open();
                SqlCommand myCommand = new SqlCommand(SQL, connection);
                myCommand.CommandTimeout = 0;
                SqlDataReader execute = myCommand.ExecuteReader();
                ResultDT.Load(execute);
                execute.Close();
                myCommand.Dispose();
                connection.Close();

                return ResultDT;
            }
            catch (Exception exp)
            {
                connection.Close();
                el.WriteError("Error: GetResultsFromSQLDB: " + exp.Message.ToString());
                el.WriteError("Error: GetResultsFromSQLDB: Could not execute SQL \"" + SQL + "\" using connection string \"" + HideConnectionPassword(ConnectionString, DBPassword) + "\"");
                el.WriteStepLog(StepLogFile, "Error is " + exp.Message.ToString(), WriteToLog);
                // ResultDT is returned on failure too, so the return value alone does not tell an
                // error from an empty result.
                return ResultDT;
            }
        }


        // Write to SQL DB
        public string InsertIntoSQLDB(string StepLogFile, string DBServer, string DBDatabase, string DBUser, string DBPassword, string Trusted, string SQL, bool WriteToLog)
        {
            string ConnectionString = "";
            // Outcome stays "OK" unless something throws, and then becomes "KO - " followed by the
            // exception message. The statement runs through ExecuteReader, but only this string is
            // returned.
            string Outcome = "OK";

            if (Trusted == "N" || Trusted == "")
            {
                ConnectionString = "user id=" + DBUser + ";password=" + DBPassword + ";server=" + DBServer + ";database=" + DBDatabase;
            }
            else
            {
                ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";trusted_connection=true";
            }

            el.WriteStepLog(StepLogFile, "Using connection string \"" + HideConnectionPassword(ConnectionString, DBPassword) + "\".", WriteToLog);

            DataTable ResultDT = new DataTable();
            SqlConnection connection = new SqlConnection(ConnectionString);

            try
            {
                connection.Open();
                SqlCommand myCommand = new SqlCommand(SQL, connection);
                myCommand.CommandTimeout = 0;
                SqlDataReader execute = myCommand.ExecuteReader();
                ResultDT.Load(execute);
                execute.Close();
                myCommand.Dispose();
                connection.Close();
            }
            catch (Exception exp)
            {
                connection.Close();
                el.WriteError("Error: InsertIntoSQLDB: " + exp.Message.ToString());
                el.WriteError("Error: InsertIntoSQLDB: Could not execute SQL \"" + SQL + "\" using connection string \"" + HideConnectionPassword(ConnectionString, DBPassword) + "\"");
                el.WriteStepLog(StepLogFile, "Error is " + exp.Message.ToString(), WriteToLog);
                Outcome = "KO - " + exp.Message.ToString();
            }

            return Outcome;
        }


        // Write to SQL DB as a transaction
        public string InsertIntoSQLDBTransaction(string StepLogFile, string DBServer, string DBDatabase, string DBUser, string DBPassword, string Trusted, ArrayList SQLStatements, bool WriteToLog)
        {
            string Outcome = "OK";
            string ConnectionString = "";

            if (Trusted == "N" || Trusted == "")
            {
                ConnectionString = "user id=" + DBUser + ";password=" + DBPassword + ";server=" + DBServer + ";database=" + DBDatabase;
            }
            else
            {
                ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";trusted_connection=true";
            }

            el.WriteStepLog(StepLogFile, "Using connection string \"" + HideConnectionPassword(ConnectionString, DBPassword) + "\".", WriteToLog);

            SqlConnection MyConnection = new SqlConnection(ConnectionString);

            try
            {
                MyConnection.Open();
                // All statements run in one transaction. The first one that throws skips the
                // Commit, and closing the connection with the transaction still open rolls it
                // back, so either every statement is applied or none is.
                SqlTransaction MyTransaction = MyConnection.BeginTransaction();

                foreach (string SQL in SQLStatements)
                {
                    // Each statement gets its own SqlCommand enlisted in the transaction, because
                    // SqlClient rejects a command on a connection with a pending local transaction
                    // unless it is assigned. No CommandTimeout is set here, so the default
                    // applies.
                    SqlCommand MyCommand = new SqlCommand(SQL, MyConnection);
                    MyCommand.Transaction = MyTransaction;
                    MyCommand.ExecuteNonQuery();
                }

                MyTransaction.Commit();
                MyConnection.Close();
            }
            catch (Exception exp)
            {
                MyConnection.Close();
                el.WriteError("Error: InsertIntoSQLDBTransaction: " + exp.Message.ToString());
                // Only the number of statements is logged, not their text.
                el.WriteError("Error: InsertIntoSQLDBTransaction: Could not execute multiple SQL queries (" + SQLStatements.Count.ToString() + ") using connection string \"" + HideConnectionPassword(ConnectionString, DBPassword) + "\"");
                el.WriteStepLog(StepLogFile, "Error is " + exp.Message.ToString(), WriteToLog);
                Outcome = "KO - " + exp.Message.ToString();
            }

            return Outcome;
        }


        // Read a value from SQL DB
        public string ReadValueFromSQLDB(string StepLogFile, string DBServer, string DBDatabase, string DBUser, string DBPassword, string Trusted, string SQL, bool WriteToLog)
        {
            string ConnectionString = "";

            if (Trusted == "N" || Trusted == "")
            {
                ConnectionString = "user id=" + DBUser + ";password=" + DBPassword + ";server=" + DBServer + ";database=" + DBDatabase;
            }
            else
            {
                ConnectionString = "server=" + DBServer + ";database=" + DBDatabase + ";trusted_connection=true";
            }

            el.WriteStepLog(StepLogFile, "Using connection string \"" + HideConnectionPassword(ConnectionString, DBPassword) + "\".", WriteToLog);

            SqlConnection connection = new SqlConnection(ConnectionString);

            try
            {
                connection.Open();

                SqlCommand myCommand = new SqlCommand(SQL, connection);
                myCommand.CommandTimeout = 0;

                // The value comes back as text, "" for no row or a NULL value, and "ERROR: " plus
                // the message on failure; that prefix is the only sign of failure, unlike the "KO
                // - " used by the insert methods.
                object ReturnObject = myCommand.ExecuteScalar();

                connection.Close();

                if (ReturnObject != null)
                {
                    return ReturnObject.ToString();
                }
            }
            catch (Exception exp)
            {
                connection.Close();
                el.WriteError("Error: ReadValueFromSQLDB: " + exp.Message.ToString());
                el.WriteError("Error: ReadValueFromSQLDB: Could not execute SQL \"" + SQL + "\" using connection string \"" + HideConnectionPassword(ConnectionString, DBPassword) + "\"");
                el.WriteStepLog(StepLogFile, "Error is " + exp.Message.ToString(), WriteToLog);

                return "ERROR: " + exp.Message.ToString();
            }

            return "";
        }

    }
}
