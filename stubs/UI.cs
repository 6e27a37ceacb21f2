// Stand-in for the framework's screen layer (Ixlelin.Framework.UI), written from its callers in src/.
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// A screen's request handler: each request runs OnInit, Process and Render.
    /// </summary>
    public class BaseAction : IHttpHandler, IRequiresSessionState
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public string ZZEventArgs { get; set; }
        public string ZZVIEW_STATUS_CODE { get; set; }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext objHttpContext)
        {
            OnInit(objHttpContext);
            Process();
            objHttpContext.Response.ContentType = "text/html";
            HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
            Render(objTextWriter);
            objTextWriter.Flush();
        }

        public virtual void OnInit(HttpContext objHttpContext)
        {
        }

        /// <summary>
        /// Dispatches ZZEventArgs, "ACTION,DEFINED": RETRIEVE, DEFAULT, UPDATE, ADDNEW and DELETE to their
        /// handlers, any other action to OnUserDef; no event, nothing.
        /// </summary>
        public virtual void Process()
        {
            if (string.IsNullOrEmpty(ZZEventArgs))
            {
                return;
            }
            string[] cParts = ZZEventArgs.Split(new char[] { ',' }, 2);
            string cDefined_Code = cParts.Length > 1 ? cParts[1] : "";
            switch (cParts[0])
            {
                case "RETRIEVE":
                    OnRetrieve(cDefined_Code);
                    break;
                case "DEFAULT":
                    OnDefault();
                    break;
                case "UPDATE":
                    OnUpdate();
                    break;
                case "ADDNEW":
                    OnAddNew();
                    break;
                case "DELETE":
                    OnDelete();
                    break;
                default:
                    OnUserDef(cParts[0], cDefined_Code);
                    break;
            }
        }

        public virtual void OnRetrieve(string cDefined_Code)
        {
        }

        public virtual void OnDefault()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnAddNew()
        {
        }

        public virtual void OnDelete()
        {
        }

        public virtual void OnUserDef(string cAction_Code, string cDefined_Code)
        {
        }

        public virtual void Render(HtmlTextWriter objTextWriter)
        {
        }
    }

    public class WebLookup
    {
    }

    public class WebOption
    {
    }

    public class ZZCaptions
    {
    }

    public class WebCellsPanel
    {
        public string VIEW_STATUS { get; set; }
    }

    /// <summary>
    /// Values that screens keep for each other, by panel and name; "" when unset.
    /// </summary>
    public class ZZPanels
    {
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string cPanel, string cName]
        {
            get
            {
                string cValue;
                return _Values.TryGetValue(cPanel + "." + cName, out cValue) ? cValue : "";
            }
            set { _Values[cPanel + "." + cName] = value; }
        }

        public string getVContexts(string cPanel, string cName)
        {
            return this[cPanel, cName];
        }
    }
}
