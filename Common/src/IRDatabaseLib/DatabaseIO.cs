using System;
using System.Data.SqlServerCe;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.IO;
using System.Windows.Forms;
using log4net;

namespace IRDatabaseLib
{
    /// <summary>
    /// A single instance carries one open connection from construction until closeIrDb, and every
    /// method that uses cmndDBIr depends on that connection still being open.
    /// </summary>
    public class DatabaseIO
        {

        /// <summary>
        /// One logger is shared by all instances; most catch blocks write the message both here and
        /// to the debugger output.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(DatabaseIO));
        #region inits   
        /// <summary>
        /// Path of the database file; every connection string in the class is built from it as
        /// "Data Source={path}".
        /// </summary>
        private string _dbFile = String.Empty;


        /// <summary>
        /// Changing the path affects only connections opened afterwards; the shared connection
        /// keeps the file it was opened with, except inside the old-style LearndToDb, which opens a
        /// fresh pair from the current value.
        /// </summary>
        public string dbFile { get{ return _dbFile;} set { _dbFile = value;} }
        /// <summary>
        /// Created and opened by OpenIrDb; it is closed only by closeIrDb.
        /// </summary>
        private SqlCeConnection connDBIr;
        /// <summary>
        /// Shared command bound to connDBIr; its CommandText and Parameters are rewritten by each
        /// method that uses it, so leftover parameters from one call stay attached until the next
        /// call clears them.
        /// </summary>
        private SqlCeCommand cmndDBIr;
        public SqlCeDataAdapter AdapterDBView;
       
        
        /// <summary>
        /// The result of OpenIrDb is not checked, so a failed open still yields an object; the
        /// error is only logged, and later calls on the shared command end in their own catch
        /// blocks and return their error codes.
        /// </summary>
        public DatabaseIO ( String strDB  )
        {
             dbFile = strDB;      
             OpenIrDb();
        }
        #endregion

        #region Public db functions

        /// <summary>
        /// Replaces both shared fields with a new connection and command each time it is called,
        /// which is why the old-style LearndToDb saves the previous pair before calling it. Returns
        /// true once the connection is open and false, after logging, on any exception.
        /// </summary>
        private bool OpenIrDb()
        {
            try
            {
                
                connDBIr = new SqlCeConnection();
                cmndDBIr = new SqlCeCommand();
                // Only the data source is set here; UpdateIrLearnd is the one place that also sets
                // a lock timeout.
                connDBIr.ConnectionString = String.Format("Data Source={0}", dbFile);
                connDBIr.Open();
                // The command is attached only after Open succeeds, so after a failed open the new
                // command has no connection and any query on it throws.
                cmndDBIr.Connection = connDBIr;
                return true;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                return false;
            }

        }

        /// <summary>
        /// Disposes the shared command and closes the shared connection without catching errors;
        /// nothing in this class reopens them apart from the old-style LearndToDb, which restores
        /// them closed afterwards.
        /// </summary>
        public void closeIrDb()
        {
            cmndDBIr.Dispose();
            connDBIr.Close();
        }

        /// <summary>
        /// Fills Brand with every BrandName in the order the reader returns them and gives the
        /// count, or -1 on any exception, in which case the list may hold only the rows read before
        /// the failure.
        /// </summary>
        public int GetBrand( out List<string> Brand)
        {
            // Created before the try block so the out parameter is assigned on every return path,
            // including the error path.
            Brand = new List<string>();
            try
            {
                
                cmndDBIr.CommandText = String.Format("SELECT BrandName,BrandID  FROM M_Brands");
                SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                while (reader.Read())
                {

                    // BrandID is selected but only the name is kept, so callers identify brands by
                    // name and later look the ID up again.
                    Brand.Add(reader["BrandName"].ToString());
                }
            }
            catch 
            {
                return -1;
            }
            return Brand.Count;
        }

        /// <summary>
        /// Two steps on the shared command: look up the brand ID by name, then list the type names
        /// stored under that ID. Returns the number of names, -2 for FileNotFoundException and -1
        /// for any other exception.
        /// </summary>
        public int GetDevices(String Brand,out List<string> list)
        {
            
            list = new List<string>();

                        
            try 
            {
                
                //Find BrandId
                String sql = "SELECT BrandID FROM M_Brands WHERE BrandName = @BrandName;";
                // Stays 0 when no brand has that name, and the second query then runs with BrandID
                // 0.
                int BrademID = 0;
                cmndDBIr.CommandText = sql;
                // Cleared because the shared command may still carry parameters from an earlier
                // call.
                cmndDBIr.Parameters.Clear();
                AddParameter(cmndDBIr, "@BrandName", Brand);
                SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                // If several brands share the name, the ID from the last row read wins.
                while (reader.Read())
                {
                   BrademID = (int) reader["BrandID"];
                }

                // Get devices depending on BrandID
                sql = String.Format("SELECT TypeName,TypeId  FROM M_DeviceTypes where BrandID ='{0}'", BrademID);
                // Parameters are cleared again because this query embeds the ID as a quoted text
                // literal, e.g. BrandID 12 gives BrandID ='12'.
                cmndDBIr.Parameters.Clear();
                cmndDBIr.CommandText = sql;
                reader = cmndDBIr.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(reader["TypeName"].ToString());
                }

            }
            catch (System.IO.FileNotFoundException ex)
            {

                Debug.WriteLine(ex.Message);
                return -2;
            }
              catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return -1;
            }

            return list.Count;
        }

        /// <summary>
        /// Same two queries as the string overload, but the results go into Device: BrandId is set
        /// from the name, and TypeName and TypeID become parallel lists in which index i of each
        /// comes from the same row. Returns the number of types, -2 for FileNotFoundException and
        /// -1 for other exceptions.
        /// </summary>
        public int GetDevices(ref IrDevice Device)
        {
            // Lists are replaced before the try block, so after an error the caller sees empty or
            // partly filled lists rather than stale ones.
            Device.TypeName = new List<string>();
            Device.TypeID = new List<int>();
            Device.Buttons = new List<IrButton>();
            try 
            {

                //Find BrandId
                
                String sql = "SELECT BrandID FROM M_Brands WHERE BrandName = @BrandName;";
                cmndDBIr.CommandText = sql;
                cmndDBIr.Parameters.Clear();
                AddParameter(cmndDBIr, "@BrandName", Device.BrandName);
                SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                while (reader.Read())
                {
                    // When the brand name is not found, BrandId keeps whatever value the caller
                    // passed in, and the type query then uses that value.
                    Device.BrandId = (int) reader["BrandID"];
                }

               
               
                //Get devices depending on BrandID
                sql = String.Format("SELECT TypeName,TypeId  FROM M_DeviceTypes where BrandID ='{0}'", Device.BrandId);
                cmndDBIr.Parameters.Clear();
                cmndDBIr.CommandText = sql;
                reader = cmndDBIr.ExecuteReader();
                while (reader.Read())
                {
                    Device.TypeName.Add(reader["TypeName"].ToString());
                    // TypeName and TypeID are appended together so one index (SelectedDevice)
                    // addresses the same type in both lists, as GetButtons and GetButtonsTable
                    // expect.
                    Device.TypeID.Add((int) reader["TypeId"]);
                }

            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                return -2;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                return -1;
            }

            return Device.TypeName.Count;
        }

        /// <summary>
        /// Builds one IrButton per M_Codes row of the device chosen by Device.SelectedDevice,
        /// copying the brand and type context into each. Expects GetDevices(ref) to have filled
        /// TypeID and TypeName first. Returns the button count, -4 when SelectedDevice is past the
        /// end of either list, -3 for FileNotFoundException and -2 for other exceptions.
        /// </summary>
        public int GetButtons(ref IrDevice Device)
        {
            // Buttons is reset before anything else, so on -4 or an error it is empty or partly
            // filled.
            Device.Buttons = new List<IrButton>();

            try
            {

                // Only the upper bound is checked: with three types, SelectedDevice 3 gives -4,
                // while a negative index throws ArgumentOutOfRangeException, which is caught and
                // returned as -2.
                if (Device.TypeID.Count > Device.SelectedDevice && Device.TypeName.Count > Device.SelectedDevice)
                {
                    int BrandId = Device.BrandId;
                    int TypeID = Device.TypeID[Device.SelectedDevice];
                    String TypeName = Device.TypeName[Device.SelectedDevice];

                    // The implicit join returns only code rows whose ButtonID has an M_Button row
                    // and whose ProtocolID has an M_Protocol row; a.* also brings the ToggleID
                    // column when it exists.
                    cmndDBIr.CommandText = String.Format("SELECT a.*, b.Button, c.IRPFile, c.NiceName FROM M_Codes a, M_Button b, M_Protocol c WHERE a.DeviceID = {0} AND b.ButtonID = a.ButtonID AND a.ProtocolID = c.ProtoID", TypeID);
                    SqlCeDataReader reader = cmndDBIr.ExecuteReader();

                    while (reader.Read())
                    {
                        IrButton Button = new IrButton();
                       
                        Button.BrandName = Device.BrandName ;
                        Button.BrandId = BrandId;
                        Button.TypeID = TypeID;
                        Button.TypeName = TypeName;
                       
                        // These casts throw InvalidCastException when a column holds NULL, which
                        // abandons the whole read with -2 and leaves the buttons read so far in
                        // the list.
                        Button.ButtonId = (int)reader["ButtonId"];
                        Button.Button = reader["Button"].ToString();
                        Button.CodeId = (int)reader["CodeId"];
                        Button.ProtocolID = (int)reader["ProtocolID"];
                        Button.DeviceId = (int)reader["DeviceID"];
                        Button.DevAddr = (int)reader["DevAddr"];
                        Button.ButtonCode = (int)reader["ButtonCode"];
                        Button.Extra = (int)reader["Extra"];
                        Button.Irlearnd = reader["Irlearnd"].ToString();
                        Button.IrInf = reader["IrInf"].ToString();
                        Button.IrFreq=(int) reader["IrFreq"];
                        Button.Source = reader["Source"].ToString();
                        // ToggleID is read in its own try because the column may be absent (before
                        // UpdateIrLearnd adds it) or NULL. A NULL gives "" and stays -1, the text
                        // "7" gives 7, and a missing column throws and is caught as -1.
                        try
                        {
                            String temp =  reader["ToggleID"].ToString();
                            Button.ToggleID = -1;
                            if (temp != null)
                            {
                                if (temp != "")
                                {
                                    Button.ToggleID = int.Parse(temp);
                                }

                            }
                             
                        }
                        catch
                        {
                            Button.ToggleID = -1;
                         
                        }
                         
                        // IRPFile and NiceName come from the joined M_Protocol row, not from
                        // M_Codes.
                        Button.IRPFile = reader["IRPFile"].ToString();
                        Button.NiceName = reader["NiceName"].ToString();
                        Device.Buttons.Add(Button);
                    }                               
                    return Device.Buttons.Count;
                }
                // Reached only when SelectedDevice is not below the count of both lists.
                return -4;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                return -3;

            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                return -2;
            }
            
        }

        /// <summary>
        /// Completes a button known only by TypeID: reads the type row for TypeName, BrandId and
        /// ProtocolID, then the brand row for BrandName. It uses its own connection, so the shared
        /// command is not touched. Returns 0 when the queries ran (even if they matched nothing, in
        /// which case the fields keep their values), -5 for a negative TypeID, -2 for
        /// FileNotFoundException and -4 for other exceptions.
        /// </summary>
        public int GetCode(ref IrButton Button)
        {
            int retcode = -1;
            // Rejected before any connection is opened.
            if (Button.TypeID < 0) return -5;
            try
            {

                using (SqlCeConnection DB = new SqlCeConnection(String.Format("Data Source={0}", dbFile)))
                {
                    using (SqlCeCommand cmd = new SqlCeCommand())
                    {
                        DB.Open();
                        cmd.Connection = DB;

                        // Find TypeName with TypeID
                        cmd.CommandText = String.Format("SELECT * FROM M_DeviceTypes WHERE TypeID = {0}", Button.TypeID);
                        SqlCeDataReader reader = cmd.ExecuteReader();


                        while (reader.Read())
                        {
                            Button.TypeName = reader["TypeName"].ToString();
                            Button.BrandId = (int)reader["BrandID"];
                            // ProtocolID is overwritten with the protocol stored on the device
                            // type, which may differ from the protocol of a particular code row.
                            Button.ProtocolID = (int)reader["ProtocolID"];
                        }


                        // Find Brandname with Brandid
                        cmd.CommandText = String.Format("SELECT * FROM M_Brands WHERE BrandID = {0}", Button.BrandId);
                        // Uses the BrandId just read; if no type row matched, it uses whatever
                        // BrandId the button already held.
                        reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            Button.BrandName= reader["BrandName"].ToString();


                        }


                        DB.Close();
                        retcode = 0;
                    }

                }
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -2;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -4;
            }
            return retcode;
        }

        /// <summary>
        /// Fills a new DataTable with every code across all brands and types, through the shared
        /// command and a temporary adapter. Returns 1 on success, -3 for FileNotFoundException and
        /// -2 for other exceptions.
        /// </summary>
        public int GetButtonsTableNew(ref DataTable Table)
        {
            Table = new DataTable();

            try
            {
                // All joins are inner, so a code appears only when its button, type, brand and
                // protocol rows exist and the code's ProtocolID equals its type's ProtocolID; the
                // alias _ProtocolID keeps the type's protocol column apart from a.ProtocolID.
                String sql =

                 "SELECT a.CodeID, M_Brands.BrandName, M_DeviceTypes.TypeName, b.Button, M_Protocol.IRPFile, a.IrLearnd, a.IrFreq, a.ButtonID, a.ProtocolID, a.DeviceID, " +
                "a.DevAddr, a.ButtonCode, a.Extra, a.IrInf, a.Source, " +
                "M_DeviceTypes.TypeID, M_DeviceTypes.BrandID, M_DeviceTypes.ProtocolID AS _ProtocolID, " +
                "M_Protocol.ProtoID " +
                "FROM M_Codes AS a INNER JOIN M_Button AS b ON a.ButtonID = b.ButtonID INNER JOIN " +
                "M_DeviceTypes ON a.DeviceID = M_DeviceTypes.TypeID INNER JOIN " +
                "M_Brands ON M_DeviceTypes.BrandID = M_Brands.BrandID INNER JOIN " +
                "M_Protocol ON a.ProtocolID = M_Protocol.ProtoID AND M_DeviceTypes.ProtocolID = M_Protocol.ProtoID"
                ;


                cmndDBIr.CommandText = sql;
                // The adapter is disposed after Fill; the shared connection is already open, so
                // Fill leaves it open.
                using (SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmndDBIr))
                    adapter.Fill(Table);

                return 1;

            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);

                return -3;

            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                return -2;
            }
        }

        /// <summary>
        /// Same joined query as GetButtonsTableNew, limited to the device type at
        /// Device.SelectedDevice. Returns 1 on success, -4 when SelectedDevice is out of range, -3
        /// for FileNotFoundException and -2 for other exceptions.
        /// </summary>
        public int GetButtonsTable(ref IrDevice Device, ref DataTable Table)
        {
            Table = new DataTable();
            try
            {

                // Same bounds rule as GetButtons: a too-large index returns -4 and a negative one
                // is caught as -2.
                if (Device.TypeID.Count > Device.SelectedDevice && Device.TypeName.Count > Device.SelectedDevice)
                {
                    int BrandId = Device.BrandId;
                    int TypeID = Device.TypeID[Device.SelectedDevice];
                    String TypeName = Device.TypeName[Device.SelectedDevice];

                    String sql =

                     "SELECT a.CodeID, M_Brands.BrandName, M_DeviceTypes.TypeName, b.Button, M_Protocol.IRPFile, a.IrLearnd, a.IrFreq, a.ButtonID, a.ProtocolID, a.DeviceID, " +
                   "a.DevAddr, a.ButtonCode, a.Extra, a.IrInf, a.Source, " +
                   "M_DeviceTypes.TypeID, M_DeviceTypes.BrandID, M_DeviceTypes.ProtocolID AS _ProtocolID, " +
                   "M_Protocol.ProtoID " +
                 "FROM M_Codes AS a INNER JOIN M_Button AS b ON a.ButtonID = b.ButtonID INNER JOIN " +
                   "M_DeviceTypes ON a.DeviceID = M_DeviceTypes.TypeID INNER JOIN " +
                   "M_Brands ON M_DeviceTypes.BrandID = M_Brands.BrandID INNER JOIN " +
                   "M_Protocol ON a.ProtocolID = M_Protocol.ProtoID AND M_DeviceTypes.ProtocolID = M_Protocol.ProtoID" +
                 " WHERE a.DeviceID = {0}"
                 ;
                    
                    
                    // Format fills the trailing {0}, e.g. TypeID 5 gives WHERE a.DeviceID = 5.
                    cmndDBIr.CommandText = string.Format(sql, TypeID);
                    using (SqlCeDataAdapter adapter = new SqlCeDataAdapter( cmndDBIr))
                        adapter.Fill(Table);
                    
                    return 1;
                }
                return -4;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
               
                return -3;

            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                return -2;
            }

        }



        /// <summary>
        /// After a Yes/No/Cancel confirmation, removes a brand, all its device types and all their
        /// codes on its own connection. Returns the number of types plus one, e.g. 3 types gives 4.
        /// Cancel, No and closing the box return -4, as does FileNotFoundException; SqlCeException
        /// gives -3 and other exceptions -5.
        /// </summary>
        public int EreaseIrDbBrand(string Brand)
        {
            int retcode = -1;
            try
            {
                using (SqlCeConnection DB = new SqlCeConnection(String.Format("Data Source={0}", dbFile)))
                {
                    using (SqlCeCommand cmd = new SqlCeCommand())
                    {
                        // The connection is opened before the dialog and stays open while the user
                        // answers.
                        DB.Open();
                        cmd.Connection = DB;

                        // The third button (Cancel) is the default, so pressing Enter does not
                        // delete anything.
                        DialogResult result = MessageBox.Show("Wilt u dit apparaat: " + Brand + " met alle verwijzingen verwijderen?",
                                                         "Delete: " + Brand,
                                                         MessageBoxButtons.YesNoCancel,
                                                         MessageBoxIcon.Question,
                                                         MessageBoxDefaultButton.Button3);
                        // Only Yes lets the deletes run; every other result returns before any SQL
                        // executes.
                        switch (result)
                        {
                            case DialogResult.Cancel:
                                return -4;
                            case DialogResult.Yes:
                                break;
                            case DialogResult.No:
                                return -4;
                            default:
                                return -4;
                        }

                        //Get List of Types to delte
                        List<int> TypeList = new List<int>();
                        // Find BrandId
                        String sql = "SELECT BrandID FROM M_Brands WHERE BrandName = @BrandName;";
                        // Stays 0 when the name is not found, and the type query and brand delete
                        // then run with ID 0.
                        int BrademID = 0;
                        cmd.CommandText = sql;
                        // This command is new, so there are no earlier parameters to clear first.
                        AddParameter(cmd, "@BrandName", Brand);
                        SqlCeDataReader reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            BrademID = (int)reader["BrandID"];
                        }

                        // Get devices depending on BrandID
                        sql = String.Format("SELECT TypeID FROM M_DeviceTypes where BrandID ='{0}'", BrademID);
                        // Cleared because the following statements embed their values as literals.
                        cmd.Parameters.Clear();
                        cmd.CommandText = sql;
                        reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            TypeList.Add((int)reader["TypeID"]);
                        }


                        
                        //Delete commands for each Type
                        foreach (int TypeId in TypeList)
                        {
                            // Codes are deleted before their type row, so no M_Codes row is left
                            // pointing at a removed type.
                            sql = String.Format("DELETE FROM M_Codes WHERE DeviceID = {0}", TypeId);
                            cmd.CommandText = sql;
                            int results = cmd.ExecuteNonQuery();

                            sql = String.Format("DELETE FROM M_DeviceTypes WHERE TypeID = '{0}'", TypeId);
                            cmd.CommandText = sql;
                            int resultType = cmd.ExecuteNonQuery();
                        }

                        // Delete Brand
                           sql = String.Format("DELETE FROM M_Brands WHERE BrandID = '{0}'", BrademID);
                           // The brand row goes last, after every type that referred to it.
                           cmd.CommandText = sql;
                           int resultt = cmd.ExecuteNonQuery();


                        DB.Close();
                        // Counts one delete pass per type plus the brand itself; rows actually
                        // affected are not used.
                        retcode = TypeList.Count + 1;
                    }
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -3;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -4;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -5;
            }
            return retcode;
        }

        /// <summary>
        /// After confirmation, deletes all codes of the device type with the given ID and then the
        /// type row, on its own connection; name is used only in the dialog text. Declining returns
        /// 1; SqlCeException gives -2, FileNotFoundException -3 and other exceptions -4.
        /// </summary>
        public int EreaseIrDbDevice(int  ID, String name)
        {
            int retcode = -1;
            try
            {
                using (SqlCeConnection DB = new SqlCeConnection(String.Format("Data Source={0}", dbFile)))
                {
                    using (SqlCeCommand cmd = new SqlCeCommand())
                    {
                        DB.Open();
                        cmd.Connection = DB;

                        DialogResult result = MessageBox.Show("Wilt u dit apparaat: " + name + " met alle verwijzingen verwijderen?",
                                                         "Delete: " + name,
                                                         MessageBoxButtons.YesNoCancel,
                                                         MessageBoxIcon.Question,
                                                         MessageBoxDefaultButton.Button3);
                        // Only Yes continues; Cancel, No and closing the box all return 1 before
                        // anything is deleted.
                        switch (result)
                        {
                            case DialogResult.Cancel:
                                return 1;
                            case DialogResult.Yes:
                                break;
                            case DialogResult.No:
                                return 1;
                            default:
                                return 1;
                        }


                        //Delete commands
                        String sql = String.Format("DELETE FROM M_Codes WHERE DeviceID = {0}", ID);
                        cmd.CommandText = sql;
                        int results = cmd.ExecuteNonQuery();

                        // Codes are removed first, so no code row is left referring to the deleted
                        // type.
                        sql = String.Format("DELETE FROM M_DeviceTypes WHERE TypeID = '{0}'", ID);
                        cmd.CommandText = sql;
                        int resultType = cmd.ExecuteNonQuery();


                        DB.Close();
                        // 0 means the deletes ran.
                        retcode = 0;
                    }
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -2;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -3;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -4;
            }
            return retcode;
        }

        /// <summary>
        /// Deletes a single code row by CodeID without asking the user. Returns the rows affected
        /// (0 when no row has that ID), -1 for SqlCeException, -2 for FileNotFoundException and -3
        /// for other exceptions.
        /// </summary>
        public int EreaseIrDbId(int CodeID)
        {
            int retcode = -1;
            try
            {
                using (SqlCeConnection DB = new SqlCeConnection(String.Format("Data Source={0}", dbFile)))
                {
                    using (SqlCeCommand cmd = new SqlCeCommand())
                    {
                        DB.Open();
                        cmd.Connection = DB;

                        //Delete commands
                        String sql = String.Format("DELETE FROM M_Codes WHERE CodeID = {0}", CodeID);
                        cmd.CommandText = sql;
                        int results = cmd.ExecuteNonQuery();
                        retcode = results;



                        DB.Close();
                    }
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -1;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -2;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                retcode = -3;
            }
            return retcode;
        }

        /// <summary>
        /// Upgrades the M_Codes schema: adds ToggleID, adds BinCODE and widens IrLearnd to 4000
        /// characters, in that order. Returns 6 when all three ran. The statements stop at the
        /// first failure, so on a database that already has ToggleID the first ALTER raises an
        /// error, -2 is returned and the later statements are not executed.
        /// </summary>
        public int UpdateIrLearnd()
        {
            int returncode = -1;
            try
            {
                // A lock timeout of 5000 ms is set only for this connection, so the ALTER
                // statements wait up to that long for locks.
                using (SqlCeConnection DB = new SqlCeConnection(String.Format("Data Source={0}; Default Lock Timeout=\"5000\"", dbFile)))
                {
                    using (SqlCeCommand cmd = new SqlCeCommand())
                    {
                        // These progress values are overwritten by the catch blocks, so an error
                        // return does not show which step failed.
                        returncode = 1;

                        DB.Open();
                        returncode = 2;
                        cmd.Connection = DB;
                        returncode = 3;

                        cmd.CommandText = string.Format(
                             "ALTER TABLE M_Codes ADD ToggleID int");


                        int results = cmd.ExecuteNonQuery();
                        returncode = 4;

                        cmd.CommandText = string.Format(
                             "ALTER TABLE M_Codes ADD BinCODE Varbinary(8000)");


                        results = cmd.ExecuteNonQuery();
                        returncode = 5;

                        cmd.CommandText = string.Format(
                             "ALTER TABLE M_Codes ALTER COLUMN IrLearnd nvarChar(4000)");


                        results = cmd.ExecuteNonQuery();
                        returncode = 6;
                    }
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                returncode = -2;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                returncode = -3;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
              
                log.Error(ex.Message,ex);
                returncode = -4;
            }
            return returncode;
        }

        /// <summary>
        /// Loads the code row with CodeID = ID, joined to its button name and protocol, into button
        /// on its own connection. Returns the number of rows read (1 when found, 0 when not), -3
        /// for FileNotFoundException and -4 for other exceptions; brand and type fields of button
        /// are not touched.
        /// </summary>
        public int sendIrOutDb(int ID, ref IrButton button)
        {
            int r = -1;
            try
            {
                string ir = "PRONTO";
                using (SqlCeConnection DB = new SqlCeConnection(String.Format("Data Source={0}", dbFile)))
                {
                    using (SqlCeCommand cmd = new SqlCeCommand())
                    {
                        DB.Open();
                        cmd.Connection = DB;
                        String sql = String.Format("SELECT a.CodeID, a.ButtonID, a.ProtocolID, a.DeviceID, a.DevAddr, a.ButtonCode, a.Extra, a.IrLearnd, a.IrFreq, a.IrInf,a.Source, b.Button, c.IRPFile, c.NiceName FROM M_Codes a, M_Button b, M_Protocol c WHERE a.CodeID = {0} AND b.ButtonID = a.ButtonID AND a.ProtocolID = c.ProtoID", ID);

                        cmd.CommandText = sql;
                        SqlCeDataReader reader = cmd.ExecuteReader();


                        // Set to 0 only after the query has run, so 0 means the query ran and
                        // found nothing.
                        r = 0;
                        while (reader.Read())
                        {
                            
                            button.CodeId = (int)reader["CodeId"];
                            button.ButtonId = (int)reader["ButtonId"];
                            button.ProtocolID = (int)reader["ProtocolID"];
                            button.DeviceId = (int)reader["DeviceID"];
                            button.DevAddr = (int)reader["DevAddr"];
                            button.ButtonCode = (int)reader["ButtonCode"];
                            button.Extra = (int)reader["Extra"];
                            button.Irlearnd = reader["Irlearnd"].ToString();
                            button.IrInf = reader["IrInf"].ToString();
                            button.IrFreq = (int)reader["IrFreq"];
                            button.Source = reader["Source"].ToString();
                            // Chained assignment: IRPFile is stored on the button and the same
                            // text is kept in ir.
                            ir = button.IRPFile = reader["IRPFile"].ToString();
                            button.NiceName = reader["NiceName"].ToString();
                            r++;
                            
                        }
                        DB.Close();
                    }


                }
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                r = -3;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                r = -4;
            }

            return r;
        }

        /// <summary>
        /// Same load as sendIrOutDb, but the query also selects a.BinCode, so on a database where
        /// UpdateIrLearnd has not added that column the query fails and -4 is returned.
        /// </summary>
        public int sendIrOutDbNew(int ID, ref IrButton button)
        {
            int r = -1;
            try
            {
                string ir = "PRONTO";
                using (SqlCeConnection DB = new SqlCeConnection(String.Format("Data Source={0}", dbFile)))
                {
                    using (SqlCeCommand cmd = new SqlCeCommand())
                    {
                        DB.Open();
                        cmd.Connection = DB;
                        String sql = String.Format("SELECT a.CodeID, a.ButtonID, a.ProtocolID, a.DeviceID, a.DevAddr, a.ButtonCode, a.Extra, a.IrLearnd, a.IrFreq, a.IrInf,a.Source,a.BinCode, b.Button, c.IRPFile, c.NiceName FROM M_Codes a, M_Button b, M_Protocol c WHERE a.CodeID = {0} AND b.ButtonID = a.ButtonID AND a.ProtocolID = c.ProtoID", ID);

                        cmd.CommandText = sql;
                        SqlCeDataReader reader = cmd.ExecuteReader();


                        r = 0;
                        while (reader.Read())
                        {

                            button.CodeId = (int)reader["CodeId"];
                            button.ButtonId = (int)reader["ButtonId"];
                            button.ProtocolID = (int)reader["ProtocolID"];
                            button.DeviceId = (int)reader["DeviceID"];
                            button.DevAddr = (int)reader["DevAddr"];
                            button.ButtonCode = (int)reader["ButtonCode"];
                            button.Extra = (int)reader["Extra"];
                            button.Irlearnd = reader["Irlearnd"].ToString();
                            button.IrInf = reader["IrInf"].ToString();
                            button.IrFreq = (int)reader["IrFreq"];
                            button.Source = reader["Source"].ToString();
                            ir = button.IRPFile = reader["IRPFile"].ToString();
                            button.NiceName = reader["NiceName"].ToString();
                            // ToggleID receives the row index before the increment, so for the
                            // single row of a CodeID it becomes 0 while the method returns 1.
                            button.ToggleID = r++;

                        }
                        DB.Close();
                    }


                }
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                r = -3;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                r = -4;
            }

            return r;
        }
        #endregion

        #region Internal
        /// <summary>
        /// A null value is sent as an empty string, so a null name matches and inserts as "" rather
        /// than NULL.
        /// </summary>
        private static void AddParameter(SqlCeCommand cmd, String name, String value)
        {
            cmd.Parameters.AddWithValue(name, value ?? String.Empty);
        }

        /// <summary>
        /// Find-or-insert on the shared command: returns the existing BrandID for the name, or
        /// inserts the name and reads the new ID back. Returns -2 when the insert does not affect
        /// exactly one row, -3 for SqlCeException and -4 for other exceptions.
        /// </summary>
        private int FindBrandID(string BrandName)
        {
            int ID = -1;

            try
            {
                // Find Brandname in database
                String sql = "SELECT BrandID FROM M_Brands WHERE BrandName = @BrandName;";
                cmndDBIr.CommandText = sql;
                cmndDBIr.Parameters.Clear();
                AddParameter(cmndDBIr, "@BrandName", BrandName);
                SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                while (reader.Read())
                {
                    ID = (int)reader["BrandID"];
                }

                //if not exist, then enter Brandname in database
                if (ID == -1)
                {
                    // The @BrandName parameter from the lookup is still attached and is reused by
                    // this INSERT.
                    cmndDBIr.CommandText = "INSERT INTO M_Brands (BrandName) VALUES (@BrandName)";
                    int results = cmndDBIr.ExecuteNonQuery();

                    if (results == 1)
                    {
                        // The lookup is run again to read the ID the database generated for the
                        // new row.
                        cmndDBIr.CommandText = sql;
                        reader = cmndDBIr.ExecuteReader();
                        while (reader.Read())
                        {
                            ID = (int)reader["BrandID"];
                        }
                    }
                    else
                        ID = -2;
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error("SQL "+ex.Message, ex);
                ID = -3;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
              
                ID = -4;
            }
            return ID;
        }

        /// <summary>
        /// Find-or-insert for a protocol by file name: ".irp" is removed from the name and
        /// M_Protocol is searched by prefix, e.g. "abc.irp" becomes the pattern "abc%", which also
        /// matches "abc2.irp". The last matching row wins. Returns -2 when the insert does not
        /// affect one row, -3 for SqlCeException and -4 for other exceptions, including a null
        /// name.
        /// </summary>
        private int FindProtoID(string IRPFile)
        {
            int ID = -1;
            
            try
            {
                // Dat hele fabrikant.ini--> (Protocol) -Manufacturer.irp moet hier alleen de brand ervan(Protocol)
                String nameIRP = IRPFile.Replace(".irp", "");

                // Find protocol in database
                String sql = "SELECT ProtoID FROM M_Protocol WHERE (IRPFile LIKE @Pattern);";
                cmndDBIr.CommandText = sql;
                cmndDBIr.Parameters.Clear();
                AddParameter(cmndDBIr, "@Pattern", nameIRP + "%");
                // Both parameters are attached at once: the SELECT uses only @Pattern and the
                // INSERT uses only @IRPFile, so the insert needs no new parameter setup.
                AddParameter(cmndDBIr, "@IRPFile", nameIRP);
                SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                while (reader.Read())
                {
                    ID = (int)reader["ProtoID"];
                }

                //if not exist, then enter protocol in database
                if (ID == -1)
                {
                    // The stored name has no ".irp" suffix, so the repeated LIKE lookup matches
                    // it.
                    cmndDBIr.CommandText = "INSERT INTO M_Protocol (IRPFile) VALUES (@IRPFile)";
                    int results = cmndDBIr.ExecuteNonQuery();

                    if (results == 1)
                    {
                        cmndDBIr.CommandText = sql;
                        reader = cmndDBIr.ExecuteReader();
                        while (reader.Read())
                        {
                            ID = (int)reader["ProtoID"];
                        }
                    }
                    else
                        ID = -2;
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error("SQL " + ex.Message, ex);
                ID = -3;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                ID = -4;
            }
            return ID;
        }

        /// <summary>
        /// Find-or-insert for a device type keyed by name and brand together; the same name under
        /// two brands gives two types. An existing type is returned whatever its ProtocolID, which
        /// is used only when a new row is inserted. A negative BrandID passed in is used as is.
        /// </summary>
        private int FindTypeID(string TypeName, int BrandID, int ProtocolID)
        {
            int ID = -1;

            try
            {
                // Find Type in database
                String sql = String.Format("SELECT TypeID FROM M_DeviceTypes WHERE TypeName = @TypeName AND BrandID = '{0}' ;", BrandID);

                cmndDBIr.CommandText = sql;
                cmndDBIr.Parameters.Clear();
                AddParameter(cmndDBIr, "@TypeName", TypeName);
                SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                while (reader.Read())
                {
                    ID = (int) reader["TypeID"];
                }

                //if not exist, then insert this Type in database
                if (ID == -1)
                {
                    // The name goes through the @TypeName parameter already attached, while
                    // BrandID and ProtocolID are formatted into the SQL text.
                    cmndDBIr.CommandText = String.Format("INSERT INTO M_DeviceTypes (TypeName, BrandID, ProtocolID) VALUES (@TypeName, {0}, {1})", BrandID, ProtocolID);
                    int results = cmndDBIr.ExecuteNonQuery();

                    if (results == 1)
                    {
                        // Re-running the lookup reads back the generated TypeID for the new row.
                        cmndDBIr.CommandText = sql;
                        reader = cmndDBIr.ExecuteReader();
                        while (reader.Read())
                        {
                            ID = (int)reader["TypeID"];
                        }
                    }
                    else
                        ID = -2;
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error("SQL " + ex.Message, ex);
                ID = -3;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                ID = -4;
            }
            return ID;
        }

        /// <summary>
        /// Find-or-insert for a button name; names are shared across all devices, so two devices
        /// with a button of the same name refer to one M_Button row. Returns the ID, -2 when the
        /// insert does not affect one row, -3 for SqlCeException and -4 for other exceptions.
        /// </summary>
        private int FindButtonID(string Button)
        {
            int ID = -1;

            try
            {
                // Find Button in database
                String sql = "SELECT ButtonID FROM M_Button WHERE Button = @Button;";
                cmndDBIr.CommandText = sql;
                cmndDBIr.Parameters.Clear();
                AddParameter(cmndDBIr, "@Button", Button);
                SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                while (reader.Read())
                {
                    ID = (int)reader["ButtonID"];
                }

                //if not exist, insert this Button in database
                if (ID == -1)
                {
                    cmndDBIr.CommandText = "INSERT INTO M_Button (Button) VALUES (@Button)";
                    int results = cmndDBIr.ExecuteNonQuery();

                    if (results == 1)
                    {
                        cmndDBIr.CommandText = sql;
                        reader = cmndDBIr.ExecuteReader();
                        while (reader.Read())
                        {
                            ID = (int)reader["ButtonID"];
                        }
                    }
                    else
                        ID = -2;
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error("SQL " + ex.Message, ex);
                ID = -3;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);

                ID = -4;
            }
            return ID;
        }

        /// <summary>
        /// Lookup only, with no insert: returns the last CodeID matching the five key columns, -1
        /// when none match, -2 for SqlCeException and -3 for other exceptions. Extra, IrFreq and
        /// IrLearnd are not part of the match.
        /// </summary>
        private int FindCodeID(int ButtonID, int ProtocolID, int DeviceID, int DevAddr, int ButtonCode)
        {
            int ID = -1;

            try
            {
                // Find code in db
                String sql = String.Format("SELECT CodeID FROM M_Codes WHERE ButtonID = '{0}' AND ProtocolID = '{1}' AND DeviceId  = '{2}' AND DevAddr = '{3}' AND ButtonCode  = '{4}'",
                                            ButtonID, ProtocolID, DeviceID, DevAddr, ButtonCode);
                // Cleared because all values are embedded in the SQL text.
                cmndDBIr.Parameters.Clear();
                cmndDBIr.CommandText = sql;
                SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                while (reader.Read())
                {
                    ID = (int)reader["CodeID"];
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error("SQL " + ex.Message, ex);
               
                ID = -2;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
               
                ID = -3;
            }
            return ID;
        }

        /// <summary>
        /// Inserts a new code row when CodeID is negative and updates row CodeID otherwise. After
        /// an insert it looks the row up again and writes the new ID back into CodeID. Returns 0
        /// after an insert (even if the lookup found nothing and CodeID stays negative), 1 when an
        /// update changed rows, -7 when an update matched no row, -2 for SqlCeException and -3 for
        /// other exceptions.
        /// </summary>
        private int SetCodeID(int ButtonID, int ProtocolID, int DeviceID, int DevAddr, int ButtonCode, int Extra, int IrFreq, string IrInf, string IrLearnd, ref int CodeID)
        {
            int r = -4;

            try
            {
                String sql;
                cmndDBIr.Parameters.Clear();
                // The two text values go through parameters that both the INSERT/UPDATE and the
                // follow-up SELECT reuse; a null is sent as "".
                AddParameter(cmndDBIr, "@IrLearnd", IrLearnd);
                AddParameter(cmndDBIr, "@IrInf", IrInf);
                // If new insert it
                if (CodeID < 0)
                {
                    sql = String.Format(
                         "INSERT INTO M_Codes (ButtonID,DeviceID, ProtocolID, DevAddr, ButtonCode,Extra,IrLearnd,IrFreq,IrInf) " +
                         "VALUES ({0},{1},{2},{3},{4},{5},@IrLearnd,{6},@IrInf)", ButtonID, DeviceID, ProtocolID, DevAddr, ButtonCode, Extra, IrFreq);


                    cmndDBIr.CommandText = sql;
                    int results = cmndDBIr.ExecuteNonQuery();


                    // Find ID learnd IRCode
                    if (IrLearnd != "" && DevAddr == 0 && ButtonCode == 0 && DevAddr == 0)
                    {
                        // Learned-code case: with DevAddr and ButtonCode both 0 and learned text
                        // present, the row is found by IrLearnd alone, and if several rows hold
                        // the same text the last one read wins. A null IrLearnd passes the != ""
                        // test and is matched as "".
                        sql = "SELECT CodeID FROM M_Codes WHERE IrLearnd = @IrLearnd;";
                    }
                    else
                    {
                        // Protocol-code case: the row is found by the five key columns plus the
                        // learned text.
                        sql = String.Format("SELECT CodeID FROM M_Codes WHERE ButtonID = '{0}' AND ProtocolID = '{1}' AND DeviceId  = '{2}' AND DevAddr = '{3}' AND ButtonCode  = '{4}' AND IrLearnd = @IrLearnd;",
                                                ButtonID, ProtocolID, DeviceID, DevAddr, ButtonCode);
                    }
                    cmndDBIr.CommandText = sql;
                    SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                    while (reader.Read())
                    {
                        CodeID = (int)reader["CodeID"];
                    }

                    r = 0;
                }
                // else update
                else
                {
                   // The update rewrites every column of the row, quoting each number as a text
                   // literal.
                   sql = String.Format("UPDATE M_Codes SET ButtonID='{0}', DeviceID='{1}', ProtocolID='{2}', DevAddr='{3}', ButtonCode='{4}', Extra='{5}', IrLearnd=@IrLearnd, IrFreq='{6}', IrInf=@IrInf WHERE CodeID = '{7}'",
                                            ButtonID, DeviceID, ProtocolID, DevAddr, ButtonCode, Extra, IrFreq, CodeID);
                   cmndDBIr.CommandText = sql;
                   int results = cmndDBIr.ExecuteNonQuery();
                   
                   if (results > 0)
                       r = 1;
                   else
                       r = -7;
                    
                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error("SQL " + ex.Message, ex);
               
                r = -2;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                r = -3;
            }
            return r;
        }

        /// <summary>
        /// Same insert-or-update rules and return codes as the overload above, but ToggleID is also
        /// written, as a quoted literal, on both insert and update.
        /// </summary>
        private int SetCodeID(int ButtonID, int ProtocolID, int DeviceID, int DevAddr, int ButtonCode, int Extra, int IrFreq, string IrInf, string IrLearnd, ref int CodeID, int ToggleID)
        {
            int r = -4;

            try
            {
                String sql;
                cmndDBIr.Parameters.Clear();
                AddParameter(cmndDBIr, "@IrLearnd", IrLearnd);
                AddParameter(cmndDBIr, "@IrInf", IrInf);
                // If new insert it
                if (CodeID < 0)
                {
                    sql = String.Format(
                         "INSERT INTO M_Codes (ButtonID,DeviceID, ProtocolID, DevAddr, ButtonCode,Extra,IrLearnd,IrFreq,IrInf,ToggleID) " +
                         "VALUES ({0},{1},{2},{3},{4},{5},@IrLearnd,{6},@IrInf,'{7}')", ButtonID, DeviceID, ProtocolID, DevAddr, ButtonCode, Extra, IrFreq, ToggleID);


                    cmndDBIr.CommandText = sql;
                    int results = cmndDBIr.ExecuteNonQuery();


                    // Find ID learnd IRCode
                    if (IrLearnd != "" && DevAddr == 0 && ButtonCode == 0 && DevAddr == 0)
                    {
                        sql = "SELECT CodeID FROM M_Codes WHERE IrLearnd = @IrLearnd;";
                    }
                    else
                    {
                        sql = String.Format("SELECT CodeID FROM M_Codes WHERE ButtonID = '{0}' AND ProtocolID = '{1}' AND DeviceId  = '{2}' AND DevAddr = '{3}' AND ButtonCode  = '{4}' AND IrLearnd = @IrLearnd;",
                                                ButtonID, ProtocolID, DeviceID, DevAddr, ButtonCode);
                    }
                    cmndDBIr.CommandText = sql;
                    SqlCeDataReader reader = cmndDBIr.ExecuteReader();
                    while (reader.Read())
                    {
                        CodeID = (int)reader["CodeID"];
                    }

                    r = 0;
                }
                // else update
                else
                {
                    sql = String.Format("UPDATE M_Codes SET ButtonID='{0}', DeviceID='{1}', ProtocolID='{2}', DevAddr='{3}', ButtonCode='{4}', Extra='{5}', IrLearnd=@IrLearnd, IrFreq='{6}', IrInf=@IrInf, ToggleID ='{7}'  WHERE CodeID = '{8}'",
                                           ButtonID, DeviceID, ProtocolID, DevAddr, ButtonCode, Extra, IrFreq, ToggleID, CodeID);
                    cmndDBIr.CommandText = sql;
                    int results = cmndDBIr.ExecuteNonQuery();

                    if (results > 0)
                        r = 1;
                    else
                        r = -7;

                }
            }
            catch (SqlCeException ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error("SQL " + ex.Message, ex);

                r = -2;
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                log.Error(ex.Message, ex);
                r = -3;
            }
            return r;
        }
        #endregion

        #region Share with other programs

        /// <summary>
        /// Stores a learned or decoded code from button: resolves or inserts brand and protocol
        /// when their names are set, always resolves or inserts button and type, then finds the
        /// code row and inserts or updates it on the shared command. Returns 1 for an update, 0 for
        /// a new row and -6 otherwise; button.CodeId receives the final ID.
        /// </summary>
        public int LearndToDb(ref IrButton button)
        {
            int r = -6; //Error

            try
            {
                if (button.BrandName != null)
                    button.BrandId = FindBrandID(button.BrandName);
                if (button.IRPFile != null)
                    button.ProtocolID = FindProtoID(button.IRPFile);
                // With a null Button name the parameter becomes "", so an empty-named button is
                // found or inserted.
                button.ButtonId=FindButtonID(button.Button);
                button.TypeID=FindTypeID(button.TypeName, button.BrandId, button.ProtocolID);


                // see if it exist
                int CId = -9;
                // A non-negative CodeId from the caller selects the update path directly;
                // otherwise an existing row with the same five keys is searched for.
                if (button.CodeId < 0)
                    CId = FindCodeID(button.ButtonId, button.ProtocolID, button.TypeID, button.DevAddr, button.ButtonCode);
                else
                    CId = button.CodeId;
                // The ID before SetCodeID is kept so an update (ID unchanged) can be told apart
                // from an insert (ID newly read).
                int codeId = CId;    

                // Stays -5 if an exception is thrown before the final assignment below.
                button.CodeId = -5;
                int r2=-88;
                // ToggleID -999 or any positive value uses the overload that writes ToggleID; e.g.
                // 0 or -1 uses the plain one, which leaves ToggleID unset on insert and unchanged
                // on update.
                if ((button.ToggleID == -999)||(button.ToggleID > 0))
                    r2=SetCodeID(button.ButtonId, button.ProtocolID, button.TypeID, button.DevAddr, button.ButtonCode, button.Extra, button.IrFreq, button.IrInf, button.Irlearnd, ref CId , button.ToggleID);
                else
                    r2 = SetCodeID(button.ButtonId, button.ProtocolID, button.TypeID, button.DevAddr, button.ButtonCode, button.Extra, button.IrFreq, button.IrInf, button.Irlearnd, ref CId);
                
                if (r2 >= 0)
                {


                    // An update keeps CId equal to codeId and returns 1, giving 1; an insert that
                    // read back a valid ID returns 0 with CId >= 0, giving 0. An insert whose ID
                    // was not found, or an update returning -7, leaves r at -6.
                    if (codeId == CId && r2 == 1)
                    {
                        r = 1;//updated
                    }
                    else if (CId >= 0 && r2 == 0)
                    {
                        r = 0;//new is added
                    }
                }

                button.CodeId = CId; // ID is returned
            }
            catch (System.Exception ex)
            {
                Debug.WriteLine(ex.Message);
                r = -6;
            }
            return r;
        }

        /// <summary>
        /// Old Fashion
        /// </summary>
        public int LearndToDb(String BrandName, String IRPFile, String TypeName, String Button, Int32 DevAddr, Int32 ButtonCode, Int32 Extra, Int32 IrFreq, String IrInf, String IrLearnd, ref int ID)
        {
            // Older entry point taking plain values: it opens its own connection pair, resolves or
            // inserts brand, protocol, type and button (each left at ID 0 when its name is null),
            // then always searches for the code and inserts or updates it. Returns 0 when
            // SetCodeID succeeded and sets ID only when a new row was inserted; -1 is returned
            // when the open fails.
            int r = -1;
            // The current shared pair is saved so it can be put back in finally, leaving the
            // instance's own connection as it was.
            SqlCeConnection prevConn = connDBIr;
            SqlCeCommand prevCmnd = cmndDBIr;

            try
            {

                if (OpenIrDb())
                {
                    int BrandID = 0;
                    int ProtocolID = 0;
                    int typeID = 0;
                    int ButtonID = 0;
                    int CodeID = 0;
                    if (BrandName != null)
                        BrandID = FindBrandID(BrandName);
                    if (IRPFile != null)
                        ProtocolID = FindProtoID(IRPFile);
                    if (TypeName != null)
                        typeID = FindTypeID(TypeName, BrandID, ProtocolID);
                    if (Button != null)
                        ButtonID = FindButtonID(Button);
                    // Unlike the ref overload, there is no caller-supplied CodeID, so an existing
                    // row is updated only when its five key columns match.
                    CodeID = FindCodeID(ButtonID, ProtocolID, typeID, DevAddr, ButtonCode);

                    int rs = SetCodeID(ButtonID, ProtocolID, typeID, DevAddr, ButtonCode, Extra, IrFreq, IrInf, IrLearnd, ref CodeID);
                    if (rs == 0)
                    {
                        ID = CodeID; // return result
                    }

                    if (rs >= 0)
                        r = 0;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                // Any exception gives -2. A negative result from SetCodeID leaves r at -1.
                r = -2;
            }
            finally
            {
                // closeIrDb closes the pair opened in this method (the fields still point to it),
                // and the saved pair is then restored.
                closeIrDb();
                connDBIr = prevConn;
                cmndDBIr = prevCmnd;
            }
            return r;
        }
        #endregion


        #region Internal help functions
        /// <summary>
        /// Walks from a code row to its type, brand and button names on its own connection, using
        /// the path field directly. Returns true when all queries ran, even if some matched
        /// nothing, in which case the ref strings keep their incoming values; any exception returns
        /// false.
        /// </summary>
        public Boolean FindFromCodeId(int ID, ref String BrandName, ref String TypeName, ref String ButtonName)
        {
            using (SqlCeConnection DB = new SqlCeConnection(String.Format("Data Source={0}", _dbFile)))
            {
                using (SqlCeCommand cmd = new SqlCeCommand())
                {
                    try
                    {
                        DB.Open();
                        cmd.Connection = DB;
                        String sql = String.Format("SELECT * FROM M_Codes WHERE CodeID = {0}", ID);

                        cmd.CommandText = sql;
                        SqlCeDataReader reader = cmd.ExecuteReader();


                        // Defaults of 0 mean that a missing code row leads to lookups with type 0
                        // and button 0.
                        int CodeID = 0;
                        int ButtonID = 0;
                        int typeID = 0;
                        int BrandID = 0;
                        int protoID = 0;

                        while (reader.Read())
                        {
                            CodeID = (int)reader["CodeID"];
                            ButtonID = (int)reader["ButtonID"];
                            typeID = (int)reader["DeviceID"];
                        }

                        // Find TypeName with TypeID
                        sql = String.Format("SELECT * FROM M_DeviceTypes WHERE TypeID = {0}", typeID);
                        cmd.CommandText = sql;
                        reader = cmd.ExecuteReader();


                        while (reader.Read())
                        {
                            TypeName = reader["TypeName"].ToString();
                            BrandID = (int)reader["BrandID"];
                            protoID = (int)reader["TypeID"];
                        }


                        // Find Brandname with Brandid
                        sql = String.Format("SELECT BrandName FROM M_Brands WHERE BrandID = {0}", BrandID);
                        cmd.CommandText = sql;
                        reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            BrandName = reader["BrandName"].ToString();


                        }

                        // Find Buttonname with buttonID
                        sql = String.Format("SELECT Button FROM M_Button WHERE ButtonID = {0}", ButtonID);
                        cmd.CommandText = sql;
                        reader = cmd.ExecuteReader();
                        while (reader.Read())
                        {
                            ButtonName = reader["Button"].ToString();


                        }

                        DB.Close();
                        // Returning inside the using blocks still disposes the command and
                        // connection.
                        return true;
                    }
                    catch (System.IO.FileNotFoundException ex)
                    {
                        Debug.WriteLine(ex.Message);
                        log.Error(ex.Message, ex);
                        return false;
                    }
                    catch (System.Exception ex)
                    {
                        Debug.WriteLine(ex.Message);
                        log.Error(ex.Message, ex);
                        return false;
                    }
                }

            }
        }

        #endregion





    }//End DatabaseIO Class

}//End Namespace
