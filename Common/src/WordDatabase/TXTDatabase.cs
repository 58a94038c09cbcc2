/*
 * Wraps one SQL Server Compact file holding the Woorden table. Open makes a single connection that
 * every query reuses, and close releases it. GetVervoeg reads one row into a Vervoeg, and
 * SaveVervoeg uses it to choose between insert and update. Text and Letter turn database nulls
 * into empty text or a default character. Open must come before any query, because Command
 * attaches whatever connection is current.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;

namespace WordDatabase
{
    /// <summary>
    /// The word database TekstDb.sdf: table Woorden, one row per word with its forms (see
    /// AltaNex/DB/TekstDb.sql).
    /// </summary>
    public class TXTDatabase
    {
        /// <summary>
        /// The order here must match the VALUES list of the insert in SaveVervoeg; ID is not among
        /// these columns.
        /// </summary>
        private const string Columns = "Woord, Type, OTT1, OTT2, OTT3, OVT, OTTT, VTT, HELP, IPA1, IPA2, IPA3, Scheid";
        private readonly string dbFile;
        private SqlCeConnection connection;

        public TXTDatabase(string dbFileArg)
        {
            dbFile = dbFileArg;
        }

        public void Open()
        {
            // A second Open keeps the existing connection instead of opening another.
            if (connection != null)
                return;
            connection = new SqlCeConnection(string.Format("Data Source={0}", dbFile));
            connection.Open();
        }

        public void close()
        {
            // Calling close on a closed or never-opened instance does nothing; resetting the field
            // to null lets a later Open start again.
            if (connection == null)
                return;
            connection.Close();
            connection.Dispose();
            connection = null;
        }

        private SqlCeCommand Command(string sqlArg)
        {
            SqlCeCommand command = new SqlCeCommand();
            // The command takes the connection as it is now: before Open it is null, and executing
            // the command fails.
            command.Connection = connection;
            command.CommandText = sqlArg;
            return command;
        }

        public List<string> GetAllWords()
        {
            List<string> words = new List<string>();
            using (SqlCeCommand command = Command("SELECT Woord FROM Woorden ORDER BY Woord"))
            using (SqlCeDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                    words.Add(Convert.ToString(reader["Woord"]));
            }
            return words;
        }

        /// <summary>
        /// Looks the word up (ignoring case). Returns its row id, or -1 when it is not in the
        /// database; vervoegArg is then an unknown-type Vervoeg holding only the word.
        /// </summary>
        public int GetVervoeg(string wordArg, out Vervoeg vervoegArg)
        {
            // A null word is treated as empty, and surrounding spaces are removed before the
            // lookup.
            string word = (wordArg ?? string.Empty).Trim();
            vervoegArg = new Vervoeg { Woord = word };
            // Both sides are lowered, so "Lopen" finds the row "lopen"; if several rows match,
            // only the first one returned is used.
            using (SqlCeCommand command = Command("SELECT ID, " + Columns + " FROM Woorden WHERE LOWER(Woord) = LOWER(@Woord)"))
            {
                command.Parameters.AddWithValue("@Woord", word);
                using (SqlCeDataReader reader = command.ExecuteReader())
                {
                    // On a miss the out value still holds the trimmed word, with every other field
                    // at its default.
                    if (!reader.Read())
                        return -1;
                    vervoegArg.Woord = Text(reader["Woord"]);
                    // An empty or null column gives VERVOEGEN_ONBEKEND ('O'); any other first
                    // character is cast to the enum as it is.
                    vervoegArg.Type = (edVervoegenType)Letter(reader["Type"], (char)edVervoegenType.VERVOEGEN_ONBEKEND);
                    vervoegArg.OTT1 = Text(reader["OTT1"]);
                    vervoegArg.OTT2 = Text(reader["OTT2"]);
                    vervoegArg.OTT3 = Text(reader["OTT3"]);
                    vervoegArg.OVT = Text(reader["OVT"]);
                    vervoegArg.OTTT = Text(reader["OTTT"]);
                    vervoegArg.VTT = Text(reader["VTT"]);
                    // An empty HELP or Scheid column becomes the null character, which SaveVervoeg
                    // writes back as empty text, so the value round-trips.
                    vervoegArg.HELP = Letter(reader["HELP"], '\0');
                    vervoegArg.IPA1 = Text(reader["IPA1"]);
                    vervoegArg.IPA2 = Text(reader["IPA2"]);
                    vervoegArg.IPA3 = Text(reader["IPA3"]);
                    vervoegArg.scheid = Letter(reader["Scheid"], '\0');
                    return Convert.ToInt32(reader["ID"]);
                }
            }
        }

        /// <summary>
        /// Stores the word: updates its row when it exists, otherwise inserts a new one.
        /// </summary>
        public void SaveVervoeg(Vervoeg vervoegArg)
        {
            Vervoeg existing;
            // Because the lookup ignores case, saving "Lopen" when "lopen" exists updates that row
            // and rewrites its spelling to "Lopen"; only the id of the existing row is used.
            int id = GetVervoeg(vervoegArg.Woord, out existing);
            string sql = id < 0
                ? "INSERT INTO Woorden (" + Columns + ") VALUES (@Woord, @Type, @OTT1, @OTT2, @OTT3, @OVT, @OTTT, @VTT, @HELP, @IPA1, @IPA2, @IPA3, @Scheid)"
                : "UPDATE Woorden SET Woord = @Woord, Type = @Type, OTT1 = @OTT1, OTT2 = @OTT2, OTT3 = @OTT3, OVT = @OVT, OTTT = @OTTT, VTT = @VTT, HELP = @HELP, IPA1 = @IPA1, IPA2 = @IPA2, IPA3 = @IPA3, Scheid = @Scheid WHERE ID = @ID";
            using (SqlCeCommand command = Command(sql))
            {
                command.Parameters.AddWithValue("@Woord", vervoegArg.Woord.Trim());
                // The type is stored as its single character, the reverse of the cast in
                // GetVervoeg.
                command.Parameters.AddWithValue("@Type", ((char)vervoegArg.Type).ToString());
                command.Parameters.AddWithValue("@OTT1", vervoegArg.OTT1 ?? string.Empty);
                command.Parameters.AddWithValue("@OTT2", vervoegArg.OTT2 ?? string.Empty);
                command.Parameters.AddWithValue("@OTT3", vervoegArg.OTT3 ?? string.Empty);
                command.Parameters.AddWithValue("@OVT", vervoegArg.OVT ?? string.Empty);
                command.Parameters.AddWithValue("@OTTT", vervoegArg.OTTT ?? string.Empty);
                command.Parameters.AddWithValue("@VTT", vervoegArg.VTT ?? string.Empty);
                command.Parameters.AddWithValue("@HELP", vervoegArg.HELP == '\0' ? string.Empty : vervoegArg.HELP.ToString());
                command.Parameters.AddWithValue("@IPA1", vervoegArg.IPA1 ?? string.Empty);
                command.Parameters.AddWithValue("@IPA2", vervoegArg.IPA2 ?? string.Empty);
                command.Parameters.AddWithValue("@IPA3", vervoegArg.IPA3 ?? string.Empty);
                command.Parameters.AddWithValue("@Scheid", vervoegArg.scheid == '\0' ? string.Empty : vervoegArg.scheid.ToString());
                // Only the update statement has @ID; the insert gets no ID value.
                if (id >= 0)
                    command.Parameters.AddWithValue("@ID", id);
                command.ExecuteNonQuery();
            }
        }

        public void DeleteWord(string wordArg)
        {
            // Removes every row whose word matches ignoring case, after the same trimming as the
            // lookup.
            using (SqlCeCommand command = Command("DELETE FROM Woorden WHERE LOWER(Woord) = LOWER(@Woord)"))
            {
                command.Parameters.AddWithValue("@Woord", (wordArg ?? string.Empty).Trim());
                command.ExecuteNonQuery();
            }
        }

        private static string Text(object valueArg)
        {
            // Both null and DBNull become empty text, so callers never see null from a column.
            return valueArg == null || valueArg is DBNull ? string.Empty : Convert.ToString(valueArg);
        }

        private static char Letter(object valueArg, char defaultArg)
        {
            string text = Text(valueArg);
            return text.Length > 0 ? text[0] : defaultArg;
        }
    }
}
