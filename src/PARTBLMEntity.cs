/*
 * Holds one PARTBLM row as plain get/set properties over private fields, each property tagged with
 * [AttributeMapping] naming its table and column. No setter checks or converts anything, so the
 * entity keeps exactly what it is given, null included.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// One PARTBLM row: an item with its names, unit, stock and order quantities, audit and security columns.
    /// </summary>
    public class PARTBLMEntity : EntityObject
    {
        /// <summary>
        /// Every string field starts as an empty string, so a new entity never reads back null for
        /// a column no one has set. A setter can still store null.
        /// </summary>
        private string _ITEM_NO = "";
        private string _ITEM_NAME01 = "";
        private string _UOM_CODE = "";
        private string _ITEM_NAME02 = "";
        private string _ITEM_ABBR_NAME = "";
        private string _ITEM_ALIAS_NAME = "";
        /// <summary>
        /// The three quantity fields start at 0. No setter checks their range, so zero and negative
        /// values are kept as given.
        /// </summary>
        private decimal _MIN_STK = 0;
        private decimal _MIN_ORD = 0;
        private decimal _PKG_ORD = 0;
        /// <summary>
        /// DateTime is a value type, so an audit date that was never set reads as
        /// DateTime.MinValue, not null. Comparing with DateTime.MinValue is the only way to tell
        /// that it is unset.
        /// </summary>
        private DateTime _ZADD_DATE = DateTime.MinValue;
        private string _ZADD_USER = "";
        private DateTime _ZCHG_DATE = DateTime.MinValue;
        private string _ZCHG_USER = "";
        /// <summary>
        /// The six security codes are strings defaulting to empty. ZSECURITY_RIGHT below is the
        /// only int field and starts at 0.
        /// </summary>
        private string _ZSECURITY_CODE1 = "";
        private string _ZSECURITY_CODE2 = "";
        private string _ZSECURITY_CODE3 = "";
        private string _ZSECURITY_CODE4 = "";
        private string _ZSECURITY_CODE5 = "";
        private string _ZSECURITY_CODE6 = "";
        private int _ZSECURITY_RIGHT = 0;

        /// <summary>
        /// The mapping names the column by string. Renaming the property leaves the mapped column
        /// unchanged, and a misspelled ColumnName is not caught at compile time.
        /// </summary>
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ITEM_NO")]
        public string ITEM_NO
        {
            get { return _ITEM_NO; }
            set { _ITEM_NO = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ITEM_NAME01")]
        public string ITEM_NAME01
        {
            get { return _ITEM_NAME01; }
            set { _ITEM_NAME01 = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "UOM_CODE")]
        public string UOM_CODE
        {
            get { return _UOM_CODE; }
            set { _UOM_CODE = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ITEM_NAME02")]
        public string ITEM_NAME02
        {
            get { return _ITEM_NAME02; }
            set { _ITEM_NAME02 = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ITEM_ABBR_NAME")]
        public string ITEM_ABBR_NAME
        {
            get { return _ITEM_ABBR_NAME; }
            set { _ITEM_ABBR_NAME = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ITEM_ALIAS_NAME")]
        public string ITEM_ALIAS_NAME
        {
            get { return _ITEM_ALIAS_NAME; }
            set { _ITEM_ALIAS_NAME = value; }
        }

        /// <summary>
        /// MIN_STK, MIN_ORD and PKG_ORD are decimal, so values such as 0.1 are held exactly,
        /// without binary rounding.
        /// </summary>
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "MIN_STK")]
        public decimal MIN_STK
        {
            get { return _MIN_STK; }
            set { _MIN_STK = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "MIN_ORD")]
        public decimal MIN_ORD
        {
            get { return _MIN_ORD; }
            set { _MIN_ORD = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "PKG_ORD")]
        public decimal PKG_ORD
        {
            get { return _PKG_ORD; }
            set { _PKG_ORD = value; }
        }

        /// <summary>
        /// The ZADD_* and ZCHG_* pairs keep a date and a user side by side. Nothing here keeps the
        /// two in step, so setting one does not touch the other.
        /// </summary>
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }

        /// <summary>
        /// ZSECURITY_CODE1 to ZSECURITY_CODE6 follow one pattern. Their columns differ only in the
        /// trailing digit.
        /// </summary>
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }

        /// <summary>
        /// The type is int, unlike the six string security codes above.
        /// </summary>
        [AttributeMapping(TableName = "PARTBLM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }
    }
}
