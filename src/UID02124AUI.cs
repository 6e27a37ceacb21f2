/*
 * Drives the UID02124A panel by moving its UID02124AE record between the view object (UID02124AV)
 * and the model (UID02124AM). OnInit copies the database name, event arguments and logon id out of
 * the view. Process uses that name to open a writable StreamContext, shares it with the model, and
 * rolls it back and closes it on failure. The default, update, add and delete handlers each send
 * the view's entity to one model call and commit the shared Trans only when the result has no
 * exceptions; only then do they copy the result, event status and stage into the view.
 */
using Ixlelin.Framework.Business;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework;
using Dot.StreamObject;
using System;
using System.Web;

namespace Ixlelin.UserPanel
{
    public class UID02124AUI : BaseAction
    {
        private const string ZFILE_NAME = "UID02124AC";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// This object is shared across calls on this instance. OnRetrieve and OnUserDef set its
        /// fields before handing it to the model, and entries put in Data are not cleared between
        /// calls.
        /// </summary>
        XEventArgs _XEventArgs = new XEventArgs();
        UID02124AM _UID02124AM = new UID02124AM();
        WebLookup objWebLookup = new WebLookup();
        WebOption objWebOption = new WebOption();
        WebCellsPanel oWebWxfPanel = new WebCellsPanel();
        ZZCaptions _Captions = new ZZCaptions();

        UID02124AV _UID02124AV = new UID02124AV();

        public UID02124AUI()
        {
        }

        /// <summary>
        /// LOOKUP saves the search text and column in both the arguments and the panel store.
        /// PICKUP reads a key from the event options, and ACTIVETAB restores the saved lookup
        /// state. Any other code, such as "NEXT" from OnDelete, goes straight to the shared
        /// retrieve below.
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;

            UID02124AE oE = _UID02124AV.Entity;

            if (cDefined_Code == "LOOKUP")
            {
                // There are three cases. With no column chosen, the lookup searches ITEM_NO and
                // clears the saved column. A named column is passed through unchanged. The
                // ZZLOOKUP_ANY_COLUMN marker is expanded into the full column list.
                if (_UID02124AV.ZZWebOption != "")
                {
                    if (_UID02124AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02124AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02124AV.ZZWebOption;

                        _UID02124AV.ZZPanels["UID02124A", "lookup"] = _UID02124AV.ZZLookup;
                        _UID02124AV.ZZPanels["UID02124A", "column"] = _UID02124AV.ZZWebOption;
                    }
                    else
                    {
                        string column_name;

                        // The result is six table-qualified columns, each prefixed by a semicolon,
                        // so it reads
                        // ";PARTBLM.ITEM_NO;PARTBLM.ITEM_NAME01;…;PARTBLM.ITEM_ALIAS_NAME" with a
                        // leading separator.
                        column_name = "";
                        column_name += ";" + "PARTBLM.ITEM_NO";
                        column_name += ";" + "PARTBLM.ITEM_NAME01";
                        column_name += ";" + "PARTBLM.UOM_CODE";
                        column_name += ";" + "PARTBLM.ITEM_NAME02";
                        column_name += ";" + "PARTBLM.ITEM_ABBR_NAME";
                        column_name += ";" + "PARTBLM.ITEM_ALIAS_NAME";

                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02124AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = column_name;

                        _UID02124AV.ZZPanels["UID02124A", "lookup"] = _UID02124AV.ZZLookup;
                        // The marker is saved instead of the expanded list, so when ACTIVETAB
                        // restores ZZWebOption, a later LOOKUP takes this branch again.
                        _UID02124AV.ZZPanels["UID02124A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02124AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "ITEM_NO";

                    _UID02124AV.ZZPanels["UID02124A", "lookup"] = _UID02124AV.ZZLookup;
                    _UID02124AV.ZZPanels["UID02124A", "column"] = "";
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts is split into key/value pairs on '|' and '=' with Base64 decoding
                // enabled, and the ITEM_NO value is then read by key.
                Spliter oSpliter = new Spliter(_UID02124AV.ZZEventOpts);
                oSpliter.Separator = '|';
                oSpliter.Separatorb = '=';
                oSpliter.DecodeBase64 = true;
                oSpliter.Split();

                oE.ITEM_NO = oSpliter["ITEM_NO"];
            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                _UID02124AV.ZZLookup = _UID02124AV.ZZPanels["UID02124A", "lookup"];
                _UID02124AV.ZZWebOption = _UID02124AV.ZZPanels["UID02124A", "column"];
                _UID02124AV.ZZEventStage = _UID02124AV.ZZPanels["UID02124A", "stage"];

                oWebWxfPanel.VIEW_STATUS = _UID02124AV.ZZPanels.getVContexts("UID02124A", "view_status");

                oE.ITEM_NO = _UID02124AV.ZZPanels["UID02201A", "XITEM_NO"];
            }



            // Whatever the event code, ITEM_NO is always the item number stored under the UID02201A
            // panel.
            oE.ITEM_NO = _UID02124AV.ZZPanels["UID02201A", "XITEM_NO"];

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
            // The returned copy, not oE, carries the status and exceptions that are checked below.
            UID02124AE iE = _UID02124AM.Retrieves(_XEventArgs, oE);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + iE.DATA_STATUS_CODE);

            foreach (LogisticException lE in iE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + lE.Name + " - " + lE.Logistic + " - " + lE.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + iE.Exceptions.Count);

            ZZTrace.Debug(ZFILE_NAME, iE.ITEM_NO);

            // Both branches apply the same rule: the view's entity, status and stage change only
            // on "Verified". Otherwise, the previous record stays displayed.
            if (cDefined_Code == "LOOKUP")
            {
                if (iE.DATA_STATUS_CODE == "Verified")
                {
                    _UID02124AV.Entity = iE;
                    _UID02124AV.ZZVIEW_STATUS_CODE = _UID02124AV.ZZEventStatus;
                    _UID02124AV.ZZVIEW_STAGEU_CODE = _UID02124AV.ZZEventStage;
                }
            }
            else
            {
                if (iE.DATA_STATUS_CODE == "Verified")
                {
                    _UID02124AV.Entity = iE;
                    _UID02124AV.ZZVIEW_STATUS_CODE = _UID02124AV.ZZEventStatus;
                    _UID02124AV.ZZVIEW_STAGEU_CODE = _UID02124AV.ZZEventStage;
                }
            }

            // Exceptions are handed over in every case, so an unverified retrieve still reports
            // its messages. The list object is shared by assignment, not copied.
            _UID02124AV.Exceptions = iE.Exceptions;
        }

        public override void OnDefault()
        {
            // When the model reports any exception, this handler commits nothing and leaves the
            // view's entity unchanged; only the messages are passed on. OnUpdate and OnAddNew
            // follow the same pattern.
            UID02124AE oE = _UID02124AM.Default(_UID02124AV.Entity);
            if (oE.Exceptions.Count == 0)
            {
                Trans.Commit();

                _UID02124AV.Entity = oE;
                _UID02124AV.ZZVIEW_STATUS_CODE = _UID02124AV.ZZEventStatus;
                _UID02124AV.ZZVIEW_STAGEU_CODE = _UID02124AV.ZZEventStage;
            }
            _UID02124AV.Exceptions = oE.Exceptions;
        }

        public override void OnUpdate()
        {
            UID02124AE oE = _UID02124AM.Update(_UID02124AV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oE.DATA_STATUS_CODE);

            foreach (LogisticException lE in oE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + lE.Name + " - " + lE.Logistic + " - " + lE.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oE.Exceptions.Count);
            if (oE.Exceptions.Count == 0)
            {
                Trans.Commit();

                _UID02124AV.Entity = oE;
                _UID02124AV.ZZVIEW_STATUS_CODE = _UID02124AV.ZZEventStatus;
                _UID02124AV.ZZVIEW_STAGEU_CODE = _UID02124AV.ZZEventStage;
            }
            _UID02124AV.Exceptions = oE.Exceptions;
        }

        public override void OnAddNew()
        {
            UID02124AE oE = _UID02124AM.AddNew(_UID02124AV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oE.DATA_STATUS_CODE);

            foreach (LogisticException lE in oE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + lE.Name + " - " + lE.Logistic + " - " + lE.Refx);
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oE.Exceptions.Count);
            if (oE.Exceptions.Count == 0)
            {
                Trans.Commit();

                _UID02124AV.Entity = oE;
                _UID02124AV.ZZVIEW_STATUS_CODE = _UID02124AV.ZZEventStatus;
                _UID02124AV.ZZVIEW_STAGEU_CODE = _UID02124AV.ZZEventStage;
            }
            _UID02124AV.Exceptions = oE.Exceptions;
        }

        public override void OnDelete()
        {
            UID02124AE oE = _UID02124AM.Delete(_UID02124AV.Entity);
            if (oE.Exceptions.Count == 0)
            {
                Trans.Commit();

                // After a committed delete, the view is reloaded. "NEXT" matches none of
                // OnRetrieve's branches, so the key comes from the UID02201A panel's XITEM_NO.
                // Status and stage are then set again, whatever that retrieve returned.
                OnRetrieve("NEXT");
                _UID02124AV.ZZVIEW_STATUS_CODE = _UID02124AV.ZZEventStatus;
                _UID02124AV.ZZVIEW_STAGEU_CODE = _UID02124AV.ZZEventStage;
            }
            _UID02124AV.Exceptions = oE.Exceptions;
        }

        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            // Unlike the other handlers, this one calls no Trans.Commit. Its result is applied to
            // the view only when it has no exceptions.
            _XEventArgs.UDEF_CODE = cDefined_Code;

            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02124AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02124A";

            UID02124AE oE = _UID02124AM.UserDefine(_XEventArgs, _UID02124AV.Entity);

            if (oE.Exceptions.Count == 0)
            {
                _UID02124AV.Entity = oE;
                _UID02124AV.ZZVIEW_STATUS_CODE = _UID02124AV.ZZEventStatus;
                _UID02124AV.ZZVIEW_STAGEU_CODE = _UID02124AV.ZZEventStage;

                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }
            _UID02124AV.Exceptions = oE.Exceptions;
        }

        public override void Process()
        {
            try
            {
                // Giving the model this same context means the model's work and the handlers'
                // Commit calls share one transaction.
                Trans = new StreamContext(DbName);
                Trans.Writeable = true;

                _UID02124AM.Trans = Trans;
                _UID02124AM.ZZLiveBlock = _UID02124AV.ZZLiveBlock;

                _UID02124AM.Initialize();

                base.Process();
                ZZTrace.Debug(ZFILE_NAME, "Process");
            }
            catch (LogisticException e)
            {
                // Business exceptions reach the user as thrown. A failing rollback is only logged,
                // so the finally block still closes the context.
                _UID02124AV.Exceptions.Add(e);
                ZZTrace.Error(ZFILE_NAME, e);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception ex)
                {
                    ZZTrace.Error(ZFILE_NAME, ex);
                }
            }
            catch (Exception e)
            {
                // Any other exception becomes a generic SystemError entry, and the real exception
                // goes only to the error trace. Rollback failures on this path are ignored.
                _UID02124AV.Exceptions.Add(new LogisticException("UID02124A", "SystemError", ""));
                ZZTrace.Error(ZFILE_NAME, e);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                Trans.Close();
                ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
        }

        public override void OnInit(HttpContext objHttpContext)
        {
            // The view must initialize from the request first, because the values copied below are
            // read from it. setValue runs only after those copies.
            _UID02124AV.OnInit(objHttpContext);

            DbName = _UID02124AV.DbName;

            ZZEventArgs = _UID02124AV.ZZEventArgs;
            ZZVIEW_STATUS_CODE = _UID02124AV.ZZVIEW_STATUS_CODE;

            _UID02124AM.ZZLOGON_ID = _UID02124AV.ZZLOGON_ID;
            _UID02124AV.setValue();
        }

        public override void Render(System.Web.UI.HtmlTextWriter objTextWriter)
        {
            _UID02124AV.getValue();
            _UID02124AV.Render(objTextWriter);
        }
    }
}
