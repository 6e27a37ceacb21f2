// Stand-in for the framework's utilities (Ixlelin.Framework.Util), written from their callers in src/.
using System;
using System.Collections.Specialized;
using System.Data;
using System.Text;
using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
    /// <summary>
    /// A rule that failed: Name is the field or screen, Logistic the reason code, Refx the value.
    /// </summary>
    public class LogisticException : Exception
    {
        public LogisticException(string cName, string cLogistic, string cRefx) : base(cLogistic)
        {
            Name = cName;
            Logistic = cLogistic;
            Refx = cRefx;
        }

        public string Name { get; private set; }
        public string Logistic { get; private set; }
        public string Refx { get; private set; }
    }

    /// <summary>
    /// A list of rows: the columns are declared first, then each row is added and filled. Each row also
    /// holds its PK_DATA.
    /// </summary>
    public class Wxf
    {
        private DataRow _Row;

        public DataTable Table { get; private set; }

        public void XDeclareStart()
        {
            Table = new DataTable();
        }

        public void XDeclare(AttributeMapping oAttributeMapping)
        {
            Table.Columns.Add(oAttributeMapping.Name, typeof(object));
        }

        public void XDeclareFinal()
        {
            Table.Columns.Add("PK_DATA", typeof(string));
        }

        public void AddNew()
        {
            _Row = Table.NewRow();
        }

        public object this[string cName]
        {
            set { _Row[cName] = value; }
        }

        public string PK_DATA
        {
            set { _Row["PK_DATA"] = value; }
        }

        public void Update()
        {
            Table.Rows.Add(_Row);
        }
    }

    public static class ZZGeneral
    {
        public static string Base64Encoder(string cText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
        }
    }

    public static class Util
    {
        public static bool IsNullOrEmpty(string cText)
        {
            return string.IsNullOrEmpty(cText);
        }
    }

    /// <summary>
    /// Reads "name=value" pairs: the text is split on Separator, each piece Base64-decoded when
    /// DecodeBase64, then split on the first Separatorb.
    /// </summary>
    public class Spliter
    {
        private string _Text;
        private NameValueCollection _Values = new NameValueCollection();

        public Spliter(string cText)
        {
            _Text = cText;
        }

        public char Separator { get; set; }
        public char Separatorb { get; set; }
        public bool DecodeBase64 { get; set; }

        public void Split()
        {
            foreach (string cPiece in _Text.Split(Separator))
            {
                string cPair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(cPiece)) : cPiece;
                string[] cParts = cPair.Split(new char[] { Separatorb }, 2);
                _Values[cParts[0]] = cParts.Length > 1 ? cParts[1] : "";
            }
        }

        /// <summary>
        /// "" for a name that is not there.
        /// </summary>
        public string this[string cName]
        {
            get { return _Values[cName] ?? ""; }
        }
    }

    public class XConvert
    {
        public string ZZLiveBlock { get; set; }
        public StreamContext Trans { get; set; }

        /// <summary>
        /// "" for a date never set.
        /// </summary>
        public string ToDateTimeString(DateTime dValue)
        {
            return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    /// <summary>
    /// Writes to standard error: Debug only while IXLELIN_DEBUG_LOG is true, Error always.
    /// </summary>
    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG;

        public static void Debug(string cFile, string cText)
        {
            if (IXLELIN_DEBUG_LOG)
            {
                Console.Error.WriteLine(cFile + ": " + cText);
            }
        }

        public static void Error(string cFile, Exception e)
        {
            Console.Error.WriteLine(cFile + ": " + e);
        }
    }
}
