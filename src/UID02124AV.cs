/*
 * Turns one HTTP request into state and then into an HTML form that posts back to the same page.
 * OnInit must run first because it sets _Request, which Field, and so setValue, reads. setValue
 * copies the posted record into Entity. getValue copies Entity into _Values, which Render reads;
 * skipping getValue renders the record inputs empty. The hidden ZZ* inputs and the clicked button
 * that Render writes are what the next request's OnInit reads back.
 */
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Screen view for one stock item record: reads the request, holds the entity and writes the page,
    /// one form that posts back to this screen.
    /// </summary>
    public class UID02124AV
    {
        /// <summary>
        /// Each name is both a posted form field and a public property of UID02124AE read by
        /// reflection in getValue. If a name has no matching property, GetProperty returns null and
        /// GetValue throws.
        /// </summary>
        private static readonly string[] FIELDS = { "ITEM_NO", "ITEM_NAME01", "UOM_CODE", "ITEM_NAME02", "ITEM_ABBR_NAME", "ITEM_ALIAS_NAME", "MIN_STK", "MIN_ORD", "PKG_ORD" };
        /// <summary>
        /// These are rendered read-only with an id but no name, so browsers never post them.
        /// getValue casts their values to string, so each property must be string-typed.
        /// </summary>
        private static readonly string[] AUDIT_FIELDS = { "UZADD_DATE", "UZADD_USER", "UZCHG_DATE", "UZCHG_USER", "USECURITY_CODE1", "USECURITY_CODE2", "USECURITY_CODE3", "USECURITY_CODE4", "USECURITY_CODE5", "USECURITY_CODE6" };
        private static readonly string[] LOOKUP_COLUMNS = { "", "ITEM_NAME01", "ITEM_NAME02", "ITEM_ABBR_NAME", "ITEM_ALIAS_NAME", "ZZLOOKUP_ANY_COLUMN" };
        /// <summary>
        /// Each entry has the form "KIND,OPTION" and is posted whole as ZZEventArgs. Render labels
        /// RETRIEVE buttons with the part after the comma and the others with the part before it.
        /// For example, "RETRIEVE,NEXT" shows "NEXT" and "ADDNEW," shows "ADDNEW".
        /// </summary>
        private static readonly string[] EVENTS = { "RETRIEVE,FIRST", "RETRIEVE,PREV", "RETRIEVE,NEXT", "RETRIEVE,LAST", "RETRIEVE,CANCEL", "RETRIEVE,LOOKUP", "RETRIEVE,ACTIVETAB", "DEFAULT,", "ADDNEW,", "UPDATE,", "DELETE," };

        private HttpRequest _Request;
        /// <summary>
        /// Filled by getValue and read by Render.
        /// </summary>
        private NameValueCollection _Values = new NameValueCollection();

        public string DbName, ZZEventArgs, ZZEventOpts, ZZEventStage, ZZEventStatus, ZZVIEW_STATUS_CODE, ZZVIEW_STAGEU_CODE;
        public string ZZLookup, ZZWebOption, ZZLiveBlock, ZZLOGON_ID;
        public ZZPanels ZZPanels;
        public UID02124AE Entity = new UID02124AE();
        public List<LogisticException> Exceptions = new List<LogisticException>();

        /// <summary>
        /// Reads the ZZ* fields of the request. ZZLOGON_ID stands in for the signed-on user; the panel
        /// store lives in the session.
        /// </summary>
        public void OnInit(HttpContext objHttpContext)
        {
            _Request = objHttpContext.Request;
            // This is null when appSettings has no DbName key.
            DbName = ConfigurationManager.AppSettings["DbName"];
            ZZEventArgs = Field("ZZEventArgs");
            ZZEventOpts = Field("ZZEventOpts");
            ZZEventStage = Field("ZZEventStage");
            ZZEventStatus = Field("ZZEventStatus");
            ZZVIEW_STATUS_CODE = Field("ZZVIEW_STATUS_CODE");
            ZZVIEW_STAGEU_CODE = Field("ZZVIEW_STAGEU_CODE");
            ZZLookup = Field("ZZLookup");
            ZZWebOption = Field("ZZWebOption");
            ZZLiveBlock = Field("ZZLiveBlock");
            ZZLOGON_ID = Field("ZZLOGON_ID");

            // The store is created once per session and reused by later requests. A session entry
            // of another type makes this cast throw.
            ZZPanels = (ZZPanels)objHttpContext.Session["ZZPanels"];
            if (ZZPanels == null)
            {
                ZZPanels = new ZZPanels();
                objHttpContext.Session["ZZPanels"] = ZZPanels;
            }
        }

        /// <summary>
        /// Puts the posted record fields into Entity.
        /// </summary>
        public void setValue()
        {
            Entity.ITEM_NO = Field("ITEM_NO");
            Entity.ITEM_NAME01 = Field("ITEM_NAME01");
            Entity.UOM_CODE = Field("UOM_CODE");
            Entity.ITEM_NAME02 = Field("ITEM_NAME02");
            Entity.ITEM_ABBR_NAME = Field("ITEM_ABBR_NAME");
            Entity.ITEM_ALIAS_NAME = Field("ITEM_ALIAS_NAME");
            // Number gives 0 for a missing or unparsable value. For example, "abc" becomes 0 and
            // "1,234.5" becomes 1234.5.
            Entity.MIN_STK = Number("MIN_STK");
            Entity.MIN_ORD = Number("MIN_ORD");
            Entity.PKG_ORD = Number("PKG_ORD");
            // Render fills P_DATA with the ITEM_NO it displayed. After a postback it therefore
            // carries the item number from before the user's edits, while ITEM_NO carries the
            // edited one.
            Entity.P_DATA = Field("P_DATA");
        }

        /// <summary>
        /// Takes the entity's values for display.
        /// </summary>
        public void getValue()
        {
            foreach (string cName in FIELDS)
            {
                // Formatting with the invariant culture writes 12.5 as "12.5" under any server
                // culture. This matches the invariant parse in Number, so decimals survive the
                // round trip.
                _Values[cName] = string.Format(CultureInfo.InvariantCulture, "{0}", typeof(UID02124AE).GetProperty(cName).GetValue(Entity));
            }
            foreach (string cName in AUDIT_FIELDS)
            {
                _Values[cName] = (string)typeof(UID02124AE).GetProperty(cName).GetValue(Entity);
            }
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            objTextWriter.Write("<!DOCTYPE html><html><head><title>UID02124A</title></head><body><form method=\"post\" action=\"UID02124A.aspx\">");
            foreach (string cName in FIELDS)
            {
                // The input's name is the same key that setValue reads, which lets the value post
                // back unchanged.
                objTextWriter.Write("<label>{0} <input name=\"{0}\" value=\"{1}\"></label><br>", cName, HttpUtility.HtmlAttributeEncode(_Values[cName]));
            }
            foreach (string cName in AUDIT_FIELDS)
            {
                objTextWriter.Write("<label>{0} <input id=\"{0}\" value=\"{1}\" readonly></label><br>", cName, HttpUtility.HtmlAttributeEncode(_Values[cName]));
            }
            objTextWriter.Write("<ul class=\"exceptions\">");
            foreach (LogisticException lE in Exceptions)
            {
                objTextWriter.Write("<li>{0} {1} {2}</li>", HttpUtility.HtmlEncode(lE.Name), HttpUtility.HtmlEncode(lE.Logistic), HttpUtility.HtmlEncode(lE.Refx));
            }
            objTextWriter.Write("</ul><input name=\"ZZLookup\" value=\"{0}\"><select name=\"ZZWebOption\">", HttpUtility.HtmlAttributeEncode(ZZLookup));
            foreach (string cColumn in LOOKUP_COLUMNS)
            {
                // The match is exact and case-sensitive, so the posted ZZWebOption stays selected
                // only if it equals a LOOKUP_COLUMNS entry.
                objTextWriter.Write("<option{0}>{1}</option>", cColumn == ZZWebOption ? " selected" : "", cColumn);
            }
            objTextWriter.Write("</select><br>");
            // These hidden inputs carry the ZZ* state to the next request, where OnInit reads them
            // again.
            Hidden(objTextWriter, "ZZLOGON_ID", ZZLOGON_ID);
            Hidden(objTextWriter, "ZZLiveBlock", ZZLiveBlock);
            Hidden(objTextWriter, "ZZEventStage", ZZEventStage);
            Hidden(objTextWriter, "ZZEventStatus", ZZEventStatus);
            Hidden(objTextWriter, "ZZVIEW_STATUS_CODE", ZZVIEW_STATUS_CODE);
            Hidden(objTextWriter, "ZZVIEW_STAGEU_CODE", ZZVIEW_STAGEU_CODE);
            Hidden(objTextWriter, "P_DATA", Entity.ITEM_NO);
            foreach (string cEvent in EVENTS)
            {
                // A button inside a form submits by default, and only the clicked button's name
                // and value are posted. ZZEventArgs therefore carries exactly one EVENTS entry.
                objTextWriter.Write("<button name=\"ZZEventArgs\" value=\"{0}\">{1}</button>", cEvent, cEvent.Split(',')[cEvent.StartsWith("RETRIEVE") ? 1 : 0]);
            }
            objTextWriter.Write("</form></body></html>");
        }

        private void Hidden(HtmlTextWriter objTextWriter, string cName, string cValue)
        {
            objTextWriter.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", cName, HttpUtility.HtmlAttributeEncode(cValue));
        }

        private string Field(string cName)
        {
            // HttpRequest's indexer searches QueryString, Form, Cookies and ServerVariables in
            // that order, so a query-string value wins over a posted one. An absent key gives an
            // empty string.
            return _Request[cName] ?? "";
        }

        private decimal Number(string cName)
        {
            decimal dValue;
            // The TryParse result is ignored. On failure dValue is 0, which is what Number
            // returns.
            decimal.TryParse(Field(cName), NumberStyles.Number, CultureInfo.InvariantCulture, out dValue);
            return dValue;
        }
    }
}
