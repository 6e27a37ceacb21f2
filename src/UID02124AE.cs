/*
 * Holds one PARTBLM item record identified by ITEM_NO, together with status, security and audit
 * values that travel with it between the UI and the model. Only the nine item properties carry
 * AttributeMapping to PARTBLM columns; the remaining values have no column mapping. After each
 * model call, the UI reads DATA_STATUS_CODE and the Exceptions list to decide whether to accept
 * the returned copy. PK_DATA packs the key into a single encoded string.
 */
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;


namespace Ixlelin.UserPanel
{
    public class UID02124AE : EntityObject
    {
        //--General Variables
        private string _ITEM_NO = "";
        /// <summary>
        /// String fields start as empty strings, so their getters return "" rather than null until
        /// a caller assigns null.
        /// </summary>
        private string _ITEM_NAME01 = "";
        private string _UOM_CODE = "";
        private string _ITEM_NAME02 = "";
        private string _ITEM_ABBR_NAME = "";
        private string _ITEM_ALIAS_NAME = "";
        /// <summary>
        /// The quantities default to 0, and their setters store any decimal as given, including
        /// negatives; this class enforces no range.
        /// </summary>
        private decimal _MIN_STK = 0;
        private decimal _MIN_ORD = 0;
        private decimal _PKG_ORD = 0;

        //--System Variables
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private string _DATA_ATVT_CODE = "";
        /// <summary>
        /// A new entity starts as "Unproven". The UI accepts a retrieved entity only when the model
        /// returns it as "Verified", so any other value leaves the view's current record in place.
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        private string _ATVT_CODE = "";
        private string _P_DATA = "";
        /// <summary>
        /// Each entity creates its own Wxf instance, and the setter lets the whole object be
        /// replaced.
        /// </summary>
        private Wxf _Wxf = new Wxf();

        //--Security Variables
        private string _USECURITY_CODE1 = "";
        private string _USECURITY_CODE2 = "";
        private string _USECURITY_CODE3 = "";
        private string _USECURITY_CODE4 = "";
        private string _USECURITY_CODE5 = "";
        private string _USECURITY_CODE6 = "";
        private int _USECURITY_RIGHT = 50;

        //--Audit Variables
        private string _UZADD_DATE = "";
        /// <summary>
        /// Audit dates are held as plain strings, so no date parsing or format check happens in
        /// this class.
        /// </summary>
        private string _UZADD_USER = "";
        private string _UZCHG_DATE = "";
        private string _UZCHG_USER = "";

        /// <summary>
        /// Each mapping attribute ties a property to the PARTBLM column of the same name. The
        /// properties from DATA_STATUS_CODE down carry no mapping.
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

        [AttributeMapping(TableName = "PARTBLM", ColumnName = "MIN_STK")]
        public decimal MIN_STK
        {
            get { return _MIN_STK; }
            set{
                _MIN_STK = value;
            }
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
            set{
                _PKG_ORD = value;
            }
        }

        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        public string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }

        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }

        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }

        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }

        /// <summary>
        /// This read-only value is recomputed from ITEM_NO on every read, so it always follows the
        /// current key. For ITEM_NO "A1", the encoder receives "ITEM_NO=A1", which is the same
        /// key=value form that the UI's PICKUP branch splits on '='.
        /// </summary>
        public string PK_DATA
        {
            get { return ZZGeneral.Base64Encoder("ITEM_NO=" + ITEM_NO); }
        }

        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }

        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }

        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }
    }
}
