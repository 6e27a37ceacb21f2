/*
 * Builds an empty database for each test and drives the screen code through its real entry points.
 * Create makes a temp folder named with a new GUID and makes it DataDirectory. It then loads both
 * schema files and seeds two units, three items and u1's rights. Exec runs SQL on a fresh
 * connection each call, and Model and Page set up the model or a whole request the same way the
 * screen does. Field reads a value back out of the rendered HTML. Tests run one at a time because
 * DataDirectory and the application path are set for the whole AppDomain.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Dot.StreamObject;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UserPanel.Tests
{
    /// <summary>
    /// A fresh database from the shipped schema files, with units, three items and user u1 granted every
    /// action on UID02124A; and the screen driven as a request on an in-process HttpContext.
    /// </summary>
    public static class TestDb
    {
        public static void Create()
        {
            // DataDirectory is the AppDomain value that |DataDirectory| in a connection string
            // resolves to.
            string cDir = Path.Combine(Path.GetTempPath(), "UserPanel" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cDir);
            AppDomain.CurrentDomain.SetData("DataDirectory", cDir);
            // cRoot is four folders above the test binaries and holds stubs/, src/ and web/.
            string cRoot = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../");
            // ASP.NET reads .appPath and .appVPath from the AppDomain as the application's
            // physical and virtual root, here web/ and "/".
            AppDomain.CurrentDomain.SetData(".appPath", Path.GetFullPath(cRoot + "web/"));
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            // Both schema files run as one batch, the stubs schema first.
            Exec(File.ReadAllText(cRoot + "stubs/schema.sql") + File.ReadAllText(cRoot + "src/schema.sql"));
            Exec("INSERT INTO UOMTBLM (UOM_CODE) VALUES ('PCS'), ('BOX')");
            // Only A1 and A2 use PCS. Only A2 and A3 have "nut" in ITEM_NAME01, and every item has
            // an alias.
            Exec("INSERT INTO PARTBLM (ITEM_NO, ITEM_NAME01, UOM_CODE, ITEM_ALIAS_NAME) VALUES ('A1', 'Alpha bolt', 'PCS', 'ALB'), ('A2', 'Beta nut', 'PCS', 'BNT'), ('A3', 'Gamma nut', 'BOX', 'GNT')");
            Grant("u1");
        }

        public static void Grant(string cUser)
        {
            // One row for each of the four actions. The four ? markers are bound in order to the
            // same user.
            Exec("INSERT INTO ZZDOCSRIGHT VALUES ('UID02124A', ?, 'ACCESS'), ('UID02124A', ?, 'ADDNEW'), ('UID02124A', ?, 'UPDATE'), ('UID02124A', ?, 'DELETE')", cUser, cUser, cUser, cUser);
        }

        /// <summary>
        /// Parameters are added unnamed in the order given, to match the ? markers. ExecuteScalar
        /// returns the first column of the first row, or null for a statement with no rows.
        /// </summary>
        public static object Exec(string cSql, params object[] objValues)
        {
            ConnectionStringSettings oSettings = ConfigurationManager.ConnectionStrings["UserPanel"];
            using (DbConnection oConnection = DbProviderFactories.GetFactory(oSettings.ProviderName).CreateConnection())
            {
                oConnection.ConnectionString = oSettings.ConnectionString;
                oConnection.Open();
                DbCommand oCommand = oConnection.CreateCommand();
                oCommand.CommandText = cSql;
                foreach (object objValue in objValues)
                {
                    DbParameter oParameter = oCommand.CreateParameter();
                    oParameter.Value = objValue;
                    oCommand.Parameters.Add(oParameter);
                }
                return oCommand.ExecuteScalar();
            }
        }

        /// <summary>
        /// The model set up as UID02124AUI.Process sets it up.
        /// </summary>
        public static UID02124AM Model(string cUser)
        {
            // Writeable is set and the connection name matches the config entry that Exec uses.
            // Initialize runs only after Trans, ZZLiveBlock and ZZLOGON_ID are set.
            StreamContext oTrans = new StreamContext("UserPanel");
            oTrans.Writeable = true;
            UID02124AM oModel = new UID02124AM();
            oModel.Trans = oTrans;
            oModel.ZZLiveBlock = "";
            oModel.ZZLOGON_ID = cUser;
            oModel.Initialize();
            return oModel;
        }

        /// <summary>
        /// The page that UID02124AUI renders for a request with these fields in the session, signed on as u1.
        /// </summary>
        public static string Page(SessionStateItemCollection oSession, string cFields)
        {
            StringWriter oWriter = new StringWriter();
            // The fields become the query string after ZZLOGON_ID=u1&, and the response writes
            // into oWriter. The session container wraps the caller's collection, so anything the
            // screen stores in the session outlasts this call.
            HttpContext oContext = new HttpContext(new HttpRequest("", "http://localhost/UID02124A.aspx", "ZZLOGON_ID=u1&" + cFields), new HttpResponse(oWriter));
            SessionStateUtility.AddHttpSessionStateToContext(oContext, new HttpSessionStateContainer("s", oSession, new HttpStaticObjectsCollection(), 20, true,
                HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            new UID02124AUI().ProcessRequest(oContext);
            return oWriter.ToString();
        }

        /// <summary>
        /// The value that the page shows in the field.
        /// </summary>
        public static string Field(string cPage, string cName)
        {
            // Matches name="X" value="..." or id="X" value="..." and takes the first hit. When
            // nothing matches, Groups[1].Value is "". HtmlDecode turns entities back into text,
            // for example &amp; into &.
            return HttpUtility.HtmlDecode(Regex.Match(cPage, "(?:name|id)=\"" + cName + "\" value=\"([^\"]*)\"").Groups[1].Value);
        }
    }
}
