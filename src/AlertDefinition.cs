using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;
using Welririx.Core;

namespace Welririx.Resources
{
    /// <summary>
    /// An alert definition stored in the AlertDefinition table of the billing database, which the
    /// connection string "Billing" names. The table is created when missing.
    /// </summary>
    public class AlertDefinition : IAlertDefinition
    {
        /// <summary> Add of a code that exists. </summary>
        public const long DUPLICATECode = 6011;
        /// <summary> No definition has the key. </summary>
        public const long NOTFound = 6012;

        internal const string m_sSelect = "SELECT AlertDefnKey, Code, Type, Description, EffectiveDate, ExpireDate, " +
            "Cashiering, HtmlText FROM AlertDefinition ";

        /// <summary> Read once, when the first definition is made. </summary>
        private static readonly string m_sConnectionString;

        static AlertDefinition()
        {
            m_sConnectionString = ConfigurationManager.ConnectionStrings["Billing"].ConnectionString;
        }

        public AlertDefinition()
        {
            Clear();
        }

        public int AlertDefnKey { get; set; }
        public string Code { get; set; }
        public AlertDefinitionType Type { get; set; }
        public string Description { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime? ExpireDate { get; set; }
        public bool Cashiering { get; set; }
        public string HtmlText { get; set; }

        /// <summary> Empties the definition; a new one takes effect today. </summary>
        public Result Clear()
        {
            AlertDefnKey = 0;
            Code = NullDefault.StringDefault;
            Type = AlertDefinitionType.AddPayment;
            Description = NullDefault.StringDefault;
            EffectiveDate = DateTime.Today;
            ExpireDate = null;
            Cashiering = false;
            HtmlText = NullDefault.StringDefault;
            return Result.Success;
        }

        /// <summary> Inserts the definition and sets its new key; a code that exists fails with 6011. </summary>
        public Result Add()
        {
            using (SqliteConnection l_Connection = Open())
            {
                if (Convert.ToInt64(Command(l_Connection, "SELECT COUNT(*) FROM AlertDefinition WHERE Code = @Code").ExecuteScalar()) > 0)
                    return new Result(this, DUPLICATECode, ResultSeverity.Error, "The alert code " + Code + " already exists.");
                Command(l_Connection, "INSERT INTO AlertDefinition (Code, Type, Description, EffectiveDate, ExpireDate, " +
                    "Cashiering, HtmlText) VALUES (@Code, @Type, @Description, @EffectiveDate, @ExpireDate, @Cashiering, @HtmlText)")
                    .ExecuteNonQuery();
                AlertDefnKey = Convert.ToInt32(Command(l_Connection, "SELECT last_insert_rowid()").ExecuteScalar());
            }
            return Result.Success;
        }

        /// <summary> Saves the edited fields of the definition with this key. </summary>
        public Result Update()
        {
            return Execute("UPDATE AlertDefinition SET Description = @Description, EffectiveDate = @EffectiveDate, " +
                "ExpireDate = @ExpireDate, Cashiering = @Cashiering, HtmlText = @HtmlText WHERE AlertDefnKey = @AlertDefnKey");
        }

        /// <summary> Moves the definition with this key to p_Type. </summary>
        public Result ChangeType(AlertDefinitionType p_Type)
        {
            Type = p_Type;
            return Execute("UPDATE AlertDefinition SET Type = @Type WHERE AlertDefnKey = @AlertDefnKey");
        }

        /// <summary> Reads the definition with this key. </summary>
        public Result LoadByKey()
        {
            using (SqliteConnection l_Connection = Open())
            using (IDataReader l_Reader = Command(l_Connection, m_sSelect + "WHERE AlertDefnKey = @AlertDefnKey").ExecuteReader())
            {
                if (!l_Reader.Read())
                    return NotFound();
                Read(l_Reader);
            }
            return Result.Success;
        }

        public Result LoadByID()
        {
            return LoadByKey();
        }

        public Result Load()
        {
            return LoadByKey();
        }

        internal void Read(IDataRecord p_Record)
        {
            AlertDefnKey = Convert.ToInt32(p_Record["AlertDefnKey"]);
            Code = Converter.CastToString(p_Record["Code"]);
            Type = (AlertDefinitionType)Convert.ToInt32(p_Record["Type"]);
            Description = Converter.CastToString(p_Record["Description"]);
            EffectiveDate = Convert.ToDateTime(p_Record["EffectiveDate"]);
            ExpireDate = p_Record["ExpireDate"] as DateTime?;
            Cashiering = Convert.ToBoolean(p_Record["Cashiering"]);
            HtmlText = Converter.CastToString(p_Record["HtmlText"]);
        }

        /// <summary> An open connection to the billing database, with the table in place. </summary>
        internal static SqliteConnection Open()
        {
            SqliteConnection l_Connection = new SqliteConnection(m_sConnectionString);
            l_Connection.Open();
            new SqliteCommand("CREATE TABLE IF NOT EXISTS AlertDefinition (AlertDefnKey INTEGER PRIMARY KEY AUTOINCREMENT, " +
                "Code TEXT NOT NULL UNIQUE, Type INTEGER NOT NULL, Description TEXT, EffectiveDate DATETIME NOT NULL, " +
                "ExpireDate DATETIME, Cashiering BOOLEAN NOT NULL, HtmlText TEXT)", l_Connection).ExecuteNonQuery();
            return l_Connection;
        }

        private SqliteCommand Command(SqliteConnection p_Connection, string p_sSql)
        {
            SqliteCommand l_Command = new SqliteCommand(p_sSql, p_Connection);
            l_Command.Parameters.AddWithValue("@AlertDefnKey", AlertDefnKey);
            l_Command.Parameters.AddWithValue("@Code", Code);
            l_Command.Parameters.AddWithValue("@Type", (int)Type);
            l_Command.Parameters.AddWithValue("@Description", Description);
            l_Command.Parameters.AddWithValue("@EffectiveDate", EffectiveDate);
            l_Command.Parameters.AddWithValue("@ExpireDate", (object)ExpireDate ?? DBNull.Value);
            l_Command.Parameters.AddWithValue("@Cashiering", Cashiering);
            l_Command.Parameters.AddWithValue("@HtmlText", HtmlText);
            return l_Command;
        }

        /// <summary> Runs p_sSql for this definition's key; fails when no row has it. </summary>
        private Result Execute(string p_sSql)
        {
            using (SqliteConnection l_Connection = Open())
            {
                if (Command(l_Connection, p_sSql).ExecuteNonQuery() == 0)
                    return NotFound();
            }
            return Result.Success;
        }

        private Result NotFound()
        {
            return new Result(this, NOTFound, ResultSeverity.Error, "No alert definition has the key " + AlertDefnKey + ".");
        }
    }

    /// <summary> Alert definitions read from the billing database, ordered by code. </summary>
    public class AlertDefinitionCollection : IAlertDefinitionCollection
    {
        private readonly List<IAlertDefinition> m_Items = new List<IAlertDefinition>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public Result Clear()
        {
            m_Items.Clear();
            return Result.Success;
        }

        public Result LoadByType(AlertDefinitionType p_Type)
        {
            return Load("WHERE Type = @Type", p_Type, null);
        }

        /// <summary> The codes of that type that contain p_sText, in any case. </summary>
        public Result LoadByTypeAndStringContainedInCode(AlertDefinitionType p_Type, string p_sText)
        {
            return Load("WHERE Type = @Type AND instr(upper(Code), upper(@Text)) > 0", p_Type, p_sText);
        }

        /// <summary> Replaces what the collection holds with the rows p_sWhere picks. </summary>
        private Result Load(string p_sWhere, AlertDefinitionType p_Type, string p_sText)
        {
            m_Items.Clear();
            using (SqliteConnection l_Connection = AlertDefinition.Open())
            {
                SqliteCommand l_Command = new SqliteCommand(AlertDefinition.m_sSelect + p_sWhere + " ORDER BY Code", l_Connection);
                l_Command.Parameters.AddWithValue("@Type", (int)p_Type);
                l_Command.Parameters.AddWithValue("@Text", p_sText);
                using (IDataReader l_Reader = l_Command.ExecuteReader())
                {
                    while (l_Reader.Read())
                    {
                        AlertDefinition l_Definition = new AlertDefinition();
                        l_Definition.Read(l_Reader);
                        m_Items.Add(l_Definition);
                    }
                }
            }
            return Result.Success;
        }

        public IEnumerator<IAlertDefinition> GetEnumerator()
        {
            return m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
