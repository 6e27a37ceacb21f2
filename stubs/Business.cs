// Stand-in for the framework's business layer (Ixlelin.Framework.Business), written from its callers in src/:
// rights, data security, settings and defaults read the framework's own tables of stubs/schema.sql.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Common;
using System.Globalization;
using Dot.StreamObject;

namespace Ixlelin.Framework.Business
{
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string ZZLOGON_ID { get; set; }
    }

    public class XEventArgs
    {
        public string UDEF_CODE { get; set; }
        public string Events { get; set; }
        public string STATUS_CODE { get; set; }
        public string Sender { get; set; }
        public int Top { get; set; }
        public NameValueCollection Data = new NameValueCollection();
    }

    public class ZZDocsPermission
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        /// <summary>
        /// True only when ZZDOCSRIGHT grants the user the action (ACCESS, ADDNEW, UPDATE, DELETE) on the screen.
        /// </summary>
        public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cACTION_CODE)
        {
            return Convert.ToInt32(Trans.Command("SELECT COUNT(*) FROM ZZDOCSRIGHT WHERE UID_CODE = ? AND LOGON_ID = ? AND ACTION_CODE = ?",
                cUID_CODE, cLOGON_ID, cACTION_CODE).ExecuteScalar()) > 0;
        }
    }

    /// <summary>
    /// One user's security values for one table; "" and 0 when there are none.
    /// </summary>
    public class ZZAccessAuth
    {
        internal NameValueCollection Values = new NameValueCollection();

        public string getValue(string cName)
        {
            return Values[cName] ?? "";
        }

        public int getInteger(string cName)
        {
            int iValue;
            int.TryParse(getValue(cName), out iValue);
            return iValue;
        }
    }

    public class ZZDataPermission
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string TABLE_NAME { get; set; }
        public string ZZLOGON_ID { get; set; }
        public ZZAccessAuth ACCESS_AUTH { get; private set; }

        /// <summary>
        /// Loads the user's ZZDATARIGHT row for TABLE_NAME into ACCESS_AUTH.
        /// </summary>
        public void DataAccessRight()
        {
            ACCESS_AUTH = new ZZAccessAuth();
            using (DbDataReader oReader = Trans.Command("SELECT SECURITY_CODE1, SECURITY_CODE2, SECURITY_CODE3, SECURITY_CODE4, SECURITY_CODE5, SECURITY_CODE6, SECURITY_RIGHT FROM ZZDATARIGHT WHERE LOGON_ID = ? AND TABLE_NAME = ?",
                ZZLOGON_ID, TABLE_NAME).ExecuteReader())
            {
                while (oReader.Read())
                {
                    for (int i = 0; i < oReader.FieldCount; i++)
                    {
                        ACCESS_AUTH.Values[oReader.GetName(i)] = Convert.ToString(oReader[i], CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps to the rows whose ZSECURITY_CODEn is each of the user's non-empty codes for TABLE_NAME.
        /// </summary>
        public void AccessCondition(Condition objCondition)
        {
            DataAccessRight();
            for (int i = 1; i <= 6; i++)
            {
                string cCode = ACCESS_AUTH.getValue("SECURITY_CODE" + i);
                if (cCode != "")
                {
                    objCondition.Equals("ZSECURITY_CODE" + i, cCode);
                }
            }
        }

        public void UpdateCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }

        public void DeleteCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }
    }

    public class ZZSetting
    {
        public string ZZLOGON_ID { get; set; }
        public StreamContext Trans { get; set; }

        /// <summary>
        /// The user's ZZSETTING value, else cDefault; "YES" is true.
        /// </summary>
        public bool getBoolean(string cName, string cDefault)
        {
            object objValue = Trans.Command("SELECT SETTING_VALUE FROM ZZSETTING WHERE LOGON_ID = ? AND SETTING_NAME = ?", ZZLOGON_ID, cName).ExecuteScalar();
            return (objValue == null ? cDefault : objValue.ToString()) == "YES";
        }
    }

    /// <summary>
    /// The defaults that ZZDEFAULT sets for the fields of screen UID_CODE.
    /// </summary>
    public class ZZDefault
    {
        public string UID_CODE { get; set; }
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }
        public string ZZLOGON_ID { get; set; }

        public string getDefault(string cField, string cValue)
        {
            object objValue = Trans.Command("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = ? AND FIELD_NAME = ?", UID_CODE, cField).ExecuteScalar();
            return objValue == null ? cValue : objValue.ToString();
        }

        public decimal getDefault(string cField, decimal dValue)
        {
            return Convert.ToDecimal(getDefault(cField, dValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Loads a stored query of ZZSQLSTMT (its table and TABLE.COLUMN list) into oZZQLite.
    /// </summary>
    public class ZZSQLStatement
    {
        public StreamContext Trans { get; set; }
        public string UID_CODE { get; set; }
        public string ZZLiveBlock { get; set; }
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string cQID)
        {
            using (DbDataReader oReader = Trans.Command("SELECT TABLE_NAME, COLUMN_LIST FROM ZZSQLSTMT WHERE QID = ?", cQID).ExecuteReader())
            {
                oReader.Read();
                oZZQLite = new ZZQLite(Trans, oReader.GetString(0), oReader.GetString(1), Restrict);
            }
        }
    }

    public class ZZQLite
    {
        private StreamContext _Trans;
        private string _Table;
        private int _Restrict;
        private Condition _Where = new Condition();

        internal ZZQLite(StreamContext oTrans, string cTable, string cColumns, int iRestrict)
        {
            _Trans = oTrans;
            _Table = cTable;
            _Restrict = iRestrict;
            AttributeMappings = new List<string>(cColumns.Split(',')).ConvertAll(cColumn => new AttributeMapping
            {
                TableName = cColumn.Split('.')[0],
                ColumnName = cColumn.Split('.')[1],
                Name = cColumn.Split('.')[1]
            });
        }

        public List<AttributeMapping> AttributeMappings { get; private set; }

        /// <summary>
        /// The command that Make builds, its values bound as parameters.
        /// </summary>
        public DbCommand SQLStatement { get; private set; }

        /// <summary>
        /// Keeps to the rows whose column contains the value; nothing when either is empty.
        /// </summary>
        public void AddXWhereClause(string cPrefix, string cColumn, string cValue)
        {
            if (!string.IsNullOrEmpty(cColumn) && !string.IsNullOrEmpty(cValue))
            {
                _Where.Expression(cPrefix + cColumn, cValue);
            }
        }

        public void Make()
        {
            List<object> objValues = new List<object>();
            string cWhere = _Where.ToSql(objValues);
            string cSql = "SELECT " + string.Join(", ", AttributeMappings.ConvertAll(a => Condition.Quote(a.TableName + "." + a.ColumnName)))
                + " FROM " + Condition.Quote(_Table) + (cWhere != "" ? " WHERE " + cWhere : "") + " LIMIT " + _Restrict;
            SQLStatement = _Trans.Command(cSql, objValues.ToArray());
        }
    }

    /// <summary>
    /// Reads at most Top rows of the command it opens.
    /// </summary>
    public class QueryRows
    {
        private DbDataReader _Reader;
        private int _Count;

        public QueryRows(StreamContext oTrans)
        {
        }

        public DbCommand CommandText { get; set; }
        public int Top { get; set; }
        public bool EOF { get; private set; }

        public object this[int i]
        {
            get { return _Reader[i]; }
        }

        public void Open()
        {
            _Reader = CommandText.ExecuteReader();
            MoveNext();
        }

        public void MoveNext()
        {
            EOF = _Count >= Top || !_Reader.Read();
            _Count++;
        }

        public void Close()
        {
            _Reader.Close();
        }
    }

    /// <summary>
    /// Tells from the database's key metadata whether a column is part of its table's primary key.
    /// </summary>
    public class ZZCOLUMN
    {
        public StreamContext Trans { get; set; }
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string cTable, string cColumn)
        {
            PK_COLUMN_BIT = Trans.KeyColumns(cTable).Contains(cColumn);
        }
    }
}
