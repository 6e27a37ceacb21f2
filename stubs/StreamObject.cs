// Stand-in for the framework's data access layer (Dot.StreamObject), written from its callers in src/:
// entities whose properties carry [AttributeMapping] are read and written with plain SQL, every value
// a parameter, on the connection string that web.config names; key columns come from the database.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Globalization;
using System.Reflection;

namespace Dot.StreamObject
{
    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Clauses AND-ed together; the sub-groups from NewCondition are OR-ed with each other and AND-ed
    /// with the clauses.
    /// </summary>
    public class Condition
    {
        private List<KeyValuePair<string, object>> _Clauses = new List<KeyValuePair<string, object>>();
        private List<Condition> _Groups = new List<Condition>();

        public void Equals(string cColumn, string cValue)
        {
            Add(Quote(cColumn) + " = ?", cValue);
        }

        public void GreaterThan(string cColumn, string cValue)
        {
            Add(Quote(cColumn) + " > ?", cValue);
        }

        public void LessThan(string cColumn, string cValue)
        {
            Add(Quote(cColumn) + " < ?", cValue);
        }

        /// <summary>
        /// The column contains the text; an empty column name adds nothing.
        /// </summary>
        public void Expression(string cColumn, string cText)
        {
            if (cColumn != "")
            {
                Add("instr(" + Quote(cColumn) + ", ?) > 0", cText);
            }
        }

        public Condition NewCondition()
        {
            Condition oCondition = new Condition();
            _Groups.Add(oCondition);
            return oCondition;
        }

        private void Add(string cClause, object objValue)
        {
            _Clauses.Add(new KeyValuePair<string, object>(cClause, objValue));
        }

        internal string ToSql(List<object> objValues)
        {
            List<string> oParts = new List<string>();
            foreach (KeyValuePair<string, object> oClause in _Clauses)
            {
                oParts.Add(oClause.Key);
                objValues.Add(oClause.Value);
            }
            List<string> oGroups = new List<string>();
            foreach (Condition oGroup in _Groups)
            {
                string cGroup = oGroup.ToSql(objValues);
                if (cGroup != "")
                {
                    oGroups.Add("(" + cGroup + ")");
                }
            }
            if (oGroups.Count > 0)
            {
                oParts.Add("(" + string.Join(" OR ", oGroups) + ")");
            }
            return string.Join(" AND ", oParts);
        }

        /// <summary>
        /// Quotes a plain or TABLE.COLUMN name as an identifier, never as text.
        /// </summary>
        internal static string Quote(string cName)
        {
            return "`" + cName.Replace("`", "``").Replace(".", "`.`") + "`";
        }
    }

    public class CriteriaRetrieve
    {
        internal Type EntityType;
        internal Condition Where = new Condition();
        internal List<string> Orders = new List<string>();

        public CriteriaRetrieve(Type oType)
        {
            EntityType = oType;
        }

        /// <summary>
        /// 0 = no limit.
        /// </summary>
        public int Top { get; set; }

        public Condition NewCondition()
        {
            return Where;
        }

        public void OrderBy(string cColumn, bool bAscending)
        {
            Orders.Add(Condition.Quote(cColumn) + (bAscending ? " ASC" : " DESC"));
        }
    }

    public class StreamContext
    {
        private DbConnection _Connection;
        private DbTransaction _Transaction;

        public StreamContext(string cDbName)
        {
            ConnectionStringSettings oSettings = ConfigurationManager.ConnectionStrings[cDbName];
            _Connection = DbProviderFactories.GetFactory(oSettings.ProviderName).CreateConnection();
            _Connection.ConnectionString = oSettings.ConnectionString;
            _Connection.Open();
        }

        /// <summary>
        /// Set to true, opens the transaction that Commit or RollBack ends.
        /// </summary>
        public bool Writeable
        {
            set
            {
                if (value)
                {
                    _Transaction = _Connection.BeginTransaction();
                }
            }
        }

        public void Commit()
        {
            _Transaction.Commit();
            _Transaction = null;
        }

        public void RollBack()
        {
            _Transaction.Rollback();
            _Transaction = null;
        }

        public void Close()
        {
            _Connection.Close();
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve oCriteria)
        {
            List<object> objValues = new List<object>();
            string cWhere = oCriteria.Where.ToSql(objValues);
            string cSql = "SELECT * FROM " + Condition.Quote(TableOf(oCriteria.EntityType));
            if (cWhere != "")
            {
                cSql += " WHERE " + cWhere;
            }
            if (oCriteria.Orders.Count > 0)
            {
                cSql += " ORDER BY " + string.Join(", ", oCriteria.Orders);
            }
            if (oCriteria.Top > 0)
            {
                cSql += " LIMIT " + oCriteria.Top;
            }
            return Load(oCriteria.EntityType, cSql, objValues);
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve oCriteria) where T : EntityObject
        {
            return RetrieveEntitys(oCriteria).ConvertAll(oEntity => (T)oEntity);
        }

        /// <summary>
        /// The first entity that the criteria find, or null.
        /// </summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve oCriteria)
        {
            List<EntityObject> oEntitys = RetrieveEntitys(oCriteria);
            return oEntitys.Count > 0 ? oEntitys[0] : null;
        }

        /// <summary>
        /// Loads the row with the entity's key into it and marks it Verified; leaves it as it is when
        /// there is none.
        /// </summary>
        public void RetrieveEntity(EntityObject oEntity)
        {
            Type oType = oEntity.GetType();
            List<object> objValues = new List<object>();
            string cSql = "SELECT * FROM " + Condition.Quote(TableOf(oType)) + " WHERE " + KeyWhere(oEntity, objValues);
            foreach (EntityObject oFound in Load(oType, cSql, objValues))
            {
                foreach (PropertyInfo oProperty in Mapped(oType))
                {
                    oProperty.SetValue(oEntity, oProperty.GetValue(oFound));
                }
                oEntity.Verified = true;
            }
        }

        /// <summary>
        /// Updates a Verified entity's row by its key, else inserts it.
        /// </summary>
        public void SaveChanges(EntityObject oEntity)
        {
            Type oType = oEntity.GetType();
            List<string> oColumns = new List<string>();
            List<object> objValues = new List<object>();
            foreach (PropertyInfo oProperty in Mapped(oType))
            {
                oColumns.Add(Condition.Quote(Mapping(oProperty).ColumnName));
                objValues.Add(oProperty.GetValue(oEntity));
            }
            string cTable = Condition.Quote(TableOf(oType));
            string cSql;
            if (oEntity.Verified)
            {
                cSql = "UPDATE " + cTable + " SET " + string.Join(" = ?, ", oColumns) + " = ? WHERE " + KeyWhere(oEntity, objValues);
            }
            else
            {
                cSql = "INSERT INTO " + cTable + " (" + string.Join(", ", oColumns) + ") VALUES (" + string.Join(", ", oColumns.ConvertAll(c => "?")) + ")";
            }
            Command(cSql, objValues.ToArray()).ExecuteNonQuery();
            oEntity.Verified = true;
        }

        public void DeleteEntity(EntityObject oEntity)
        {
            List<object> objValues = new List<object>();
            Command("DELETE FROM " + Condition.Quote(TableOf(oEntity.GetType())) + " WHERE " + KeyWhere(oEntity, objValues), objValues.ToArray()).ExecuteNonQuery();
        }

        /// <summary>
        /// A command in the open transaction, with the values bound in order to its '?' parameters.
        /// </summary>
        internal DbCommand Command(string cSql, params object[] objValues)
        {
            DbCommand oCommand = _Connection.CreateCommand();
            oCommand.CommandText = cSql;
            oCommand.Transaction = _Transaction;
            foreach (object objValue in objValues)
            {
                DbParameter oParameter = oCommand.CreateParameter();
                oParameter.Value = objValue;
                oCommand.Parameters.Add(oParameter);
            }
            return oCommand;
        }

        /// <summary>
        /// The table's primary key columns, as the database declares them.
        /// </summary>
        internal List<string> KeyColumns(string cTable)
        {
            List<string> oKeys = new List<string>();
            using (DbDataReader oReader = Command("SELECT name FROM pragma_table_info(?) WHERE pk > 0", cTable).ExecuteReader())
            {
                while (oReader.Read())
                {
                    oKeys.Add(oReader.GetString(0));
                }
            }
            return oKeys;
        }

        private string KeyWhere(EntityObject oEntity, List<object> objValues)
        {
            List<string> oKeys = KeyColumns(TableOf(oEntity.GetType()));
            List<string> oParts = new List<string>();
            foreach (PropertyInfo oProperty in Mapped(oEntity.GetType()))
            {
                if (oKeys.Contains(Mapping(oProperty).ColumnName))
                {
                    oParts.Add(Condition.Quote(Mapping(oProperty).ColumnName) + " = ?");
                    objValues.Add(oProperty.GetValue(oEntity));
                }
            }
            return string.Join(" AND ", oParts);
        }

        private List<EntityObject> Load(Type oType, string cSql, List<object> objValues)
        {
            List<EntityObject> oEntitys = new List<EntityObject>();
            using (DbDataReader oReader = Command(cSql, objValues.ToArray()).ExecuteReader())
            {
                while (oReader.Read())
                {
                    EntityObject oEntity = (EntityObject)Activator.CreateInstance(oType);
                    foreach (PropertyInfo oProperty in Mapped(oType))
                    {
                        object objValue = oReader[Mapping(oProperty).ColumnName];
                        if (objValue != DBNull.Value)
                        {
                            oProperty.SetValue(oEntity, Convert.ChangeType(objValue, oProperty.PropertyType, CultureInfo.InvariantCulture));
                        }
                    }
                    oEntity.Verified = true;
                    oEntitys.Add(oEntity);
                }
            }
            return oEntitys;
        }

        private static List<PropertyInfo> Mapped(Type oType)
        {
            return new List<PropertyInfo>(oType.GetProperties()).FindAll(oProperty => Mapping(oProperty) != null);
        }

        private static AttributeMapping Mapping(PropertyInfo oProperty)
        {
            return (AttributeMapping)Attribute.GetCustomAttribute(oProperty, typeof(AttributeMapping));
        }

        private static string TableOf(Type oType)
        {
            return Mapping(Mapped(oType)[0]).TableName;
        }
    }
}
