/*
 * Provides add, read, browse, update and delete for PARTBLM rows on behalf of the UID02124AE
 * screen entity, plus a grid search that returns rows in a Wxf. Initialize must run after the
 * inherited ZZLiveBlock, Trans and ZZLOGON_ID are set, because it copies them into the helper
 * objects that every later call uses. Each public operation except Verify, Default and UserDefine
 * first checks a document right through _DocsPermission, and queries on PARTBLM are narrowed by
 * _DataPermission conditions. AddNew and Update run Verify first and stop if any exception was
 * collected. Failures are reported by adding LogisticException entries to the entity's Exceptions
 * list; the single-entity methods return the entity they were given.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Relies on Trans, ZZLiveBlock and ZZLOGON_ID inherited from BLogic; the fields below are
    /// shared by all methods, and the retrieve, condition and container fields are overwritten by
    /// each call that uses them.
    /// </summary>
    public class UID02124AM : BLogic
    {
        #region "PROPERTY"

        /// <summary>
        /// Used only as the tag passed to ZZTrace.Debug.
        /// </summary>
        private const string ZFILE_NAME = "UID02124AM";
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Reassigned by Verify, Update and Delete; its value only matters inside the call that set
        /// it.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        /// <summary>
        /// Also reassigned by Retrieves, Update and Delete before being used.
        /// </summary>
        private Condition objCondition;
        /// <summary>
        /// Supplies default field values for Default; its UID_CODE is set in the constructor and
        /// its context in Initialize.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Holds the data-access rules; TABLE_NAME is normally PARTBLM and is switched only briefly
        /// inside Verify.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();
        /// <summary>
        /// Turns stored DateTime values into display strings for the UZADD_DATE and UZCHG_DATE
        /// fields.
        /// </summary>
        private XConvert _Convert = new XConvert();

        /// <summary>
        /// Sets only the screen code on objDefault; transaction and logon context arrive later
        /// through Initialize.
        /// </summary>
        public UID02124AM() 
        { 
             objDefault.UID_CODE = "UID02124A";
        }


        /// <summary>
        /// Must be called before any other method, since every helper needs the transaction and
        /// logon id copied here.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            objDefault.ZZLOGON_ID = this.ZZLOGON_ID;

            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;

            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;
            // DataAccessRight is computed for PARTBLM here so that later AccessCondition,
            // UpdateCondition and DeleteCondition calls have rules to apply.
            _DataPermission.TABLE_NAME = "PARTBLM";
            _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DocsPermission.Trans = this.Trans;

            // _Setting receives only the logon id and transaction, which is all getBoolean in
            // Retrieves uses from it here.
            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;
        }
        #endregion


        #region "VERIFY"

        /// <summary>
        /// Normalises the key and checks that a non-empty UOM_CODE names a verified UOMTBLM row,
        /// collecting errors rather than throwing.
        /// </summary>
        public UID02124AE Verify(UID02124AE _Entity)
        {

            // ITEM_NO must not be null, because calling Trim on a null string throws
            // NullReferenceException.
            _Entity.ITEM_NO = _Entity.ITEM_NO.Trim();

            // An empty or null UOM_CODE skips the lookup and passes without error.
            if (!Util.IsNullOrEmpty(_Entity.UOM_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(UOMTBLMEntity));
                // Only whether a match exists matters, so a single row is enough.
                objRetrieveEntity.Top=1;

                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("UOM_CODE", _Entity.UOM_CODE);

                //-------------ACCESS CONDITION----------------
                _DataPermission.TABLE_NAME="UOMTBLM";
                // TABLE_NAME is switched so the access rules for UOMTBLM apply to this query, then
                // set back to PARTBLM, which the other methods rely on.
                _DataPermission.AccessCondition(objCondition);
                _DataPermission.TABLE_NAME="PARTBLM";
                //---------------------------------------------

                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                if (objEntityContainer.Count == 0)
                {
                    // The unmatched code is passed as the message argument, so the error shows the
                    // value that failed.
                    _Entity.Exceptions.Add(new LogisticException("UOM_CODE", "DataNotFd", _Entity.UOM_CODE));
                }
                else
                {
                    UOMTBLMEntity oUnitEntity = (UOMTBLMEntity)objEntityContainer[0];

                    // A returned row counts only when Verified is true; otherwise the same
                    // DataNotFd error is raised as for no row.
                    if(oUnitEntity.Verified)
                    {
                        // Replaces the input with the stored code, so the entity carries the form
                        // kept in UOMTBLM.
                        _Entity.UOM_CODE = oUnitEntity.UOM_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("UOM_CODE", "DataNotFd", _Entity.UOM_CODE));
                    }
                }
            }

            return _Entity;
        }
        
        /// <summary>
        /// Returns a new list in input order, but its items are the same instances, mutated in
        /// place by the single-entity Verify.
        /// </summary>
        public List<UID02124AE> Verify(List<UID02124AE> _Entitys)
        {
            List<UID02124AE> objEntitys = new List<UID02124AE>();

            foreach(UID02124AE _Entity in _Entitys){

                objEntitys.Add(Verify(_Entity));
            }

            return objEntitys;
        }

        #endregion 

        #region "DEFAULT"

        /// <summary>
        /// Each field is passed with its current value to objDefault.getDefault, and the returned
        /// value replaces it.
        /// </summary>
        public UID02124AE Default(UID02124AE _Entity)
        {
            _Entity.ITEM_NAME01 = objDefault.getDefault("ITEM_NAME01", _Entity.ITEM_NAME01);
            _Entity.UOM_CODE = objDefault.getDefault("UOM_CODE", _Entity.UOM_CODE);
            _Entity.ITEM_NAME02 = objDefault.getDefault("ITEM_NAME02", _Entity.ITEM_NAME02);
            _Entity.ITEM_ABBR_NAME = objDefault.getDefault("ITEM_ABBR_NAME", _Entity.ITEM_ABBR_NAME);
            _Entity.ITEM_ALIAS_NAME = objDefault.getDefault("ITEM_ALIAS_NAME", _Entity.ITEM_ALIAS_NAME);
            _Entity.MIN_STK = objDefault.getDefault("MIN_STK", _Entity.MIN_STK);
            _Entity.MIN_ORD = objDefault.getDefault("MIN_ORD", _Entity.MIN_ORD);
            _Entity.PKG_ORD = objDefault.getDefault("PKG_ORD", _Entity.PKG_ORD);


            return _Entity;
        }
        
        /// <summary>
        /// Like the list Verify, the entities in the new list are the input objects, changed in
        /// place.
        /// </summary>
        public List<UID02124AE> Default(List<UID02124AE> _Entitys)
        {
            List<UID02124AE> objEntitys = new List<UID02124AE>();

            foreach(UID02124AE _Entity in _Entitys){

                objEntitys.Add(Default(_Entity));
            }

            return objEntitys;
        }
        #endregion


        #region "SEARCH"

        /// <summary>
        /// Runs the configured query QID02124A with up to three filter pairs and fills a Wxf grid,
        /// tagging each row with its encoded key columns.
        /// </summary>
        public UID02124AE Search(XEventArgs objEventArgs, UID02124AE _Entity)
        {
            if(!_DocsPermission.AccessRight("UID02124A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02124A", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement _ZZSQLStatement = new ZZSQLStatement();
            _ZZSQLStatement.Trans=this.Trans;
            _ZZSQLStatement.UID_CODE = "UID02124A";
            _ZZSQLStatement.ZZLiveBlock=this.ZZLiveBlock;
            // The statement is limited to one more row than Top; for Top 20 that is 21, while
            // QueryRows.Top below stays at 20.
            _ZZSQLStatement.Restrict=objEventArgs.Top+1;
            _ZZSQLStatement.Process("QID02124A");
            ZZQLite oZZQLite = _ZZSQLStatement.oZZQLite;
            // T1/V1, T2/V2 and T3/V3 are read from the event data as three filter pairs added to
            // the query's where clause.
            oZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            oZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            oZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            // Make builds SQLStatement from the clauses added above, so all filters must be added
            // before it.
            oZZQLite.Make();

            QueryRows _QueryRows = new QueryRows(this.Trans);
            _QueryRows.CommandText = oZZQLite.SQLStatement;
            _QueryRows.Top = objEventArgs.Top;
            _QueryRows.Open();

            Wxf _Wxf = new Wxf();
            // Columns are declared from the attribute mappings between XDeclareStart and
            // XDeclareFinal, which must finish before any row is added.
            _Wxf.XDeclareStart();

            foreach(AttributeMapping oAttributeMapping in  oZZQLite.AttributeMappings){
                _Wxf.XDeclare(oAttributeMapping);
            }

            _Wxf.XDeclareFinal();

            ZZCOLUMN _ZZCOLUMN = new ZZCOLUMN();
            _ZZCOLUMN.Trans = this.Trans;
            string sPK_DATA;
            Object objValue;
            int i;


            while(!_QueryRows.EOF)
            {
                sPK_DATA = "";

                _Wxf.AddNew();

                i=0;

                // Column i of the row is read in the order of AttributeMappings, so the query's
                // select list and the mappings must stay in the same order.
                foreach (AttributeMapping oAttributeMapping in  oZZQLite.AttributeMappings)
                {
                    objValue = _QueryRows[i];

                    _Wxf[oAttributeMapping.Name] = objValue;

                    // Loads metadata for this column; PK_COLUMN_BIT tells whether it belongs to
                    // the primary key.
                    _ZZCOLUMN.getDefault(oAttributeMapping.TableName,oAttributeMapping.ColumnName);

                    if(_ZZCOLUMN.PK_COLUMN_BIT)
                    {
                        if(sPK_DATA != "")
                        {
                            sPK_DATA += "|";
                        }
                        // Each key column becomes Base64 of "name=value", such as "ITEM_NO=A1",
                        // and several key columns are joined with "|"; a row with no key column
                        // gets an empty PK_DATA.
                        sPK_DATA += ZZGeneral.Base64Encoder(oAttributeMapping.ColumnName + "=" + objValue);
                    }

                    i++;
                }

                _Wxf.PK_DATA = sPK_DATA;
                _Wxf.Update();

                _QueryRows.MoveNext();

            }

            // The reader is closed only after every row is read; an exception inside the loop
            // would skip this call.
            _QueryRows.Close();

            _Entity.Wxf = _Wxf;

            return _Entity;
        }

        /// <summary>
        /// Loads one PARTBLM row into the entity, choosing filter and sort by UDEF_CODE, and
        /// reports end, start or empty conditions through exceptions.
        /// </summary>
        public UID02124AE Retrieves(XEventArgs objEventArgs, UID02124AE _Entity)
        {

            if (!_DocsPermission.AccessRight("UID02124A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02124A", "NotAccessRight", ""));
                return _Entity;
            }

            CriteriaRetrieve _CriteriaRetrieve = new CriteriaRetrieve(typeof(PARTBLMEntity));
            _CriteriaRetrieve.Top = objEventArgs.Top;
            objCondition = _CriteriaRetrieve.NewCondition();
            // True means ITEM_NO ascending is the normal browse order; FIRST, NEXT and others
            // follow it, LAST and PREV reverse it.
            Boolean zOrderByAsc = this._Setting.getBoolean("ZZOrderByAsc","YES");

            #region "RETRIEVE OPTION"

            switch(objEventArgs.UDEF_CODE)
            {
                // FIRST takes the top of the normal order, LAST the top of the reversed order, so
                // each returns the edge row.
                case "FIRST" :
                     _CriteriaRetrieve.OrderBy("ITEM_NO", zOrderByAsc);
                    break;

                case "LAST" :
                     _CriteriaRetrieve.OrderBy("ITEM_NO", !zOrderByAsc);
                    break;

                // The anchor is P_DATA when it is non-empty, otherwise ITEM_NO; with ascending
                // order, ITEM_NO "B" and empty P_DATA, the query asks for ITEM_NO > "B" sorted
                // ascending, so the first row is the next item.
                case "NEXT" :
                    if(_Entity.P_DATA == ""){
                        if(zOrderByAsc){
					        objCondition.GreaterThan("ITEM_NO", _Entity.ITEM_NO);
                        }else{
						    objCondition.LessThan("ITEM_NO", _Entity.ITEM_NO);
					    }					
					}else{
						if(zOrderByAsc){
						    objCondition.GreaterThan("ITEM_NO", _Entity.P_DATA);
						}else{
						    objCondition.LessThan("ITEM_NO", _Entity.P_DATA);
						}
					}					
					
					_CriteriaRetrieve.OrderBy("ITEM_NO", zOrderByAsc);                    
                    break;

                // Uses the same anchor choice as NEXT but the opposite comparison and reversed
                // sort, so the first row is the nearest earlier item.
                case "PREV" :    
                    
                    if(zOrderByAsc){                
					    objCondition.LessThan("ITEM_NO", _Entity.P_DATA == "" ? _Entity.ITEM_NO : _Entity.P_DATA);
                    }else{
					    objCondition.GreaterThan("ITEM_NO", _Entity.P_DATA == "" ? _Entity.ITEM_NO : _Entity.P_DATA);
                    }
                    
                    _CriteriaRetrieve.OrderBy("ITEM_NO", !zOrderByAsc);
                    break;

                case "CANCEL" :
                    _CriteriaRetrieve.OrderBy("ITEM_NO", zOrderByAsc);
                    break;

                // LOOKUP filters on one or more semicolon-separated column names, each matched
                // against the same LOOKUP_DATA through Expression.
                case "LOOKUP" :

                    ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME,"...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

                    string strColumnNames = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string strLookUpData = objEventArgs.Data["LOOKUP_DATA"];

                    // With "ITEM_NO;ITEM_NAME01" the appended separator makes Split give
                    // "ITEM_NO", "ITEM_NAME01" and a final empty string, and every entry is looped
                    // over.
                    strColumnNames = strColumnNames + ";";

                    string[] columnNames = strColumnNames.Split(';');

                    for (int i = 0; i < columnNames.Length ; i++ )
                    {
                        string columnName = columnNames[i];

                        // This tests how many entries the event data holds, not how many columns
                        // were named; with both LOOKUP keys present it is at least 2, so each
                        // column gets its own sub-condition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            //-----AutoComplete Mode With Multiple Columns---------
                            Condition objSubCondition = objCondition.NewCondition();
                            objSubCondition.Expression(columnName, strLookUpData);
                        }
                        else
                        {
                            objCondition.Expression(columnName, strLookUpData);
                        }
                    }

                     _CriteriaRetrieve.OrderBy("ITEM_NO", zOrderByAsc);
                    
                    break;

                case "ACTIVETAB" :
                     _CriteriaRetrieve.OrderBy("ITEM_NO", zOrderByAsc);
                    break;

                // Any other code, including an empty one, is an exact fetch by ITEM_NO, or an
                // unfiltered first row in normal order when ITEM_NO is empty.
                default :
                          
                    if(_Entity.ITEM_NO !=""){
				        objCondition.Equals("ITEM_NO",_Entity.ITEM_NO);
			        }
                    _CriteriaRetrieve.OrderBy("ITEM_NO", zOrderByAsc);                   


                    break;
            }
            #endregion

            //-----BUSINESS CONDITION----- 
                                
            _DataPermission.AccessCondition(objCondition);  

            // Every code except NEXT and PREV gets an exact ITEM_NO match whenever ITEM_NO is
            // filled, so FIRST, LAST, LOOKUP, CANCEL and ACTIVETAB then return only that item; in
            // the default case the same equality is added twice.
            if(!Util.IsNullOrEmpty(_Entity.ITEM_NO) && objEventArgs.UDEF_CODE != "NEXT" && objEventArgs.UDEF_CODE != "PREV")
            {
                objCondition.Equals("ITEM_NO", _Entity.ITEM_NO); 
            }

            //--------------------------------
            
            List<PARTBLMEntity> objEntitys = this.Trans.RetrieveEntitys<PARTBLMEntity>(_CriteriaRetrieve);

            ZZTrace.Debug(ZFILE_NAME,"...123456..." + "[" + objEntitys.Count); 

            // With no rows, NEXT reports DataEOF, PREV reports DataBOF and FIRST or LAST report
            // DataBlank; LOOKUP and ACTIVETAB return the entity unchanged without error.
            if ((objEntitys.Count == 0) && objEventArgs.UDEF_CODE =="NEXT")
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataEOF","DataEOF"));
                return _Entity;
			}
			else if ((objEntitys.Count ==0 ) && objEventArgs.UDEF_CODE == "PREV")
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataBOF","DataBOF"));
               return _Entity;
            }
            else if ((objEntitys.Count ==0 ) && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST" ) )
			{
				_Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataBlank","DataBlank"));
                return _Entity;
            }else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {

            }else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
                
            }else if(objEntitys.Count == 0)
            {         
                // Other codes with no rows add no error; CANCEL alone marks the entity Verified.
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE="Verified";
                }
            }
            else
            {
                    // Because the sort was set above, the first row is the one closest to the
                    // anchor or edge.
                    PARTBLMEntity _PARTBLMEntity = objEntitys[0];
                    // Turns on ZZTrace debug logging each time a row is found.
                    ZZTrace.IXLELIN_DEBUG_LOG=true;

                    _Entity.ITEM_NO = _PARTBLMEntity.ITEM_NO;
                    _Entity.ITEM_NAME01 = _PARTBLMEntity.ITEM_NAME01;
                    _Entity.UOM_CODE = _PARTBLMEntity.UOM_CODE;
                    _Entity.ITEM_NAME02 = _PARTBLMEntity.ITEM_NAME02;
                    _Entity.ITEM_ABBR_NAME = _PARTBLMEntity.ITEM_ABBR_NAME;
                    _Entity.ITEM_ALIAS_NAME = _PARTBLMEntity.ITEM_ALIAS_NAME;
                    _Entity.MIN_STK = _PARTBLMEntity.MIN_STK;
                    _Entity.MIN_ORD = _PARTBLMEntity.MIN_ORD;
                    _Entity.PKG_ORD = _PARTBLMEntity.PKG_ORD;     
                    // Audit dates are returned as strings built by _Convert; the security codes
                    // are copied as stored.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(_PARTBLMEntity.ZADD_DATE);
                    _Entity.UZADD_USER = _PARTBLMEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_PARTBLMEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = _PARTBLMEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = _PARTBLMEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = _PARTBLMEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = _PARTBLMEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = _PARTBLMEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = _PARTBLMEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = _PARTBLMEntity.ZSECURITY_CODE6;
                    // Verified marks that the entity now mirrors a stored row.
                    _Entity.DATA_STATUS_CODE="Verified";

            }
            


            return _Entity;
        }
        #endregion

        #region "ADDNEW"        
        /// <summary>
        /// Inserts a new PARTBLM row after the ADDNEW right, Verify and a duplicate-key check all
        /// pass.
        /// </summary>
        public UID02124AE AddNew(UID02124AE _Entity)
        {

            if (!_DocsPermission.AccessRight("UID02124A", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02124A", "NotAddnewRight", ""));
                return _Entity;
            }


            // The activity code is set before Verify so the entity records which action produced
            // any errors.
            _Entity.ATVT_CODE = "ADDNEW";

            _Entity= this.Verify(_Entity);

            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }        

            PARTBLMEntity _Target = new PARTBLMEntity();

            _Target.ITEM_NO = _Entity.ITEM_NO;

            // Loads by the key set on _Target; Verified true means a row with this ITEM_NO already
            // exists.
            this.Trans.RetrieveEntity(_Target);

            if(_Target.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataExist",_Entity.ITEM_NO));
                return _Entity;
            }
           
            // Creation stamps are taken from the server clock and the logged-on user.
            _Target.ZADD_DATE=DateTime.Now;
            _Target.ZADD_USER=this.ZZLOGON_ID;

            // Sets PARTBLM again and recomputes access rights so ACCESS_AUTH reflects this table
            // before its values are read.
            _DataPermission.TABLE_NAME="PARTBLM";
            _DataPermission.DataAccessRight();


            // The new row inherits the creating user's six security codes and security right,
            // which later data-permission conditions can test.
            _Target.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            _Target.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            _Target.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            _Target.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            _Target.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            _Target.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            _Target.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

            _Entity.UZADD_DATE = _Convert.ToDateTimeString(_Target.ZADD_DATE);
            _Entity.UZADD_USER = _Target.ZADD_USER;
            // ZCHG_DATE and ZCHG_USER are not assigned for a new row, so whatever _Target holds
            // for them is what gets echoed.
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(_Target.ZCHG_DATE);
            _Entity.UZCHG_USER = _Target.ZCHG_USER;
            _Entity.USECURITY_CODE1 = _Target.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = _Target.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = _Target.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = _Target.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = _Target.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = _Target.ZSECURITY_CODE6;
      

            _Target.ITEM_NO = _Entity.ITEM_NO;
            _Target.ITEM_NAME01 = _Entity.ITEM_NAME01;
            _Target.UOM_CODE = _Entity.UOM_CODE;
            _Target.ITEM_NAME02 = _Entity.ITEM_NAME02;
            _Target.ITEM_ABBR_NAME = _Entity.ITEM_ABBR_NAME;
            _Target.ITEM_ALIAS_NAME = _Entity.ITEM_ALIAS_NAME;
            _Target.MIN_STK = _Entity.MIN_STK;
            _Target.MIN_ORD = _Entity.MIN_ORD;
            _Target.PKG_ORD = _Entity.PKG_ORD;   

            // The row is written only after all fields are copied; the entity is marked Verified
            // afterwards.
            this.Trans.SaveChanges(_Target);

            _Entity.DATA_STATUS_CODE="Verified";

            return _Entity;
        }

        #endregion

        #region "UPDATE"
        /// <summary>
        /// Rewrites the editable fields of an existing row, found by ITEM_NO and limited by the
        /// update rules of _DataPermission.
        /// </summary>
        public UID02124AE Update(UID02124AE _Entity)
        {

            if (!_DocsPermission.AccessRight("UID02124A", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02124A", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";

            // Unlike Delete, this does not return at once; Verify still runs and the count check
            // below stops the update.
            if(_Entity.ITEM_NO == "")
            {
                _Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataMiss",""));
            }

            // Verify trims ITEM_NO before it is used as the lookup key.
            _Entity= this.Verify(_Entity);

            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }      

            objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));

            objCondition = objRetrieveEntity.NewCondition();

            //-----BUSINESS CONDITION-----

            objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);

            //--------------------------------

            //---------UPDATE CONDITION---------
            _DataPermission.UpdateCondition(objCondition); 

            
            // Null and an unverified result both end in DataNotFd, so a row the update rules
            // exclude looks the same to the caller as a missing one.
            EntityObject _Target = this.Trans.RetrieveEntity(objRetrieveEntity);

            if (_Target != null)
            {
                PARTBLMEntity objEntity =(PARTBLMEntity)_Target;

                if(objEntity.Verified)
                {


                    // Only change stamps are set; ZADD_DATE, ZADD_USER and the security codes keep
                    // their stored values.
                    objEntity.ZCHG_DATE=DateTime.Now;
                    objEntity.ZCHG_USER=this.ZZLOGON_ID;

                    // ITEM_NO is rewritten with the value it was found by, so the key itself
                    // cannot change through this method.
                    objEntity.ITEM_NO = _Entity.ITEM_NO;
                    objEntity.ITEM_NAME01 = _Entity.ITEM_NAME01;
                    objEntity.UOM_CODE = _Entity.UOM_CODE;
                    objEntity.ITEM_NAME02 = _Entity.ITEM_NAME02;
                    objEntity.ITEM_ABBR_NAME = _Entity.ITEM_ABBR_NAME;
                    objEntity.ITEM_ALIAS_NAME = _Entity.ITEM_ALIAS_NAME;
                    objEntity.MIN_STK = _Entity.MIN_STK;
                    objEntity.MIN_ORD = _Entity.MIN_ORD;
                    objEntity.PKG_ORD = _Entity.PKG_ORD;   

                    this.Trans.SaveChanges(objEntity);

                    // The saved row's audit and security values are copied back so the screen
                    // shows what is stored.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                    _Entity.UZADD_USER = objEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;


                    _Entity.DATA_STATUS_CODE="Verified";
                }
                else
                {
                     _Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataNotFd",""));
                }
                            

            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataNotFd",""));
            }
            
            
            return _Entity;
        }
        
        #endregion

        #region "DELETE"       
        /// <summary>
        /// Deletes the PARTBLM row matching ITEM_NO, if the DELETE right and the delete rules of
        /// _DataPermission allow it.
        /// </summary>
        public UID02124AE Delete(UID02124AE _Entity)
        {

            if (!_DocsPermission.AccessRight("UID02124A", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02124A", "NotDeleteRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "DELETE";

            // An empty key returns at once, before any query runs.
            if(_Entity.ITEM_NO == "")
            {
                _Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataMiss",""));
                return _Entity;
            }      

            objRetrieveEntity = new CriteriaRetrieve(typeof(PARTBLMEntity));

            objCondition = objRetrieveEntity.NewCondition();

            //-----BUSINESS CONDITION-----

            objCondition.Equals("ITEM_NO", _Entity.ITEM_NO);

            //--------------------------------

            //---------DELETE CONDITION---------
            _DataPermission.DeleteCondition(objCondition); 

            
            EntityObject _Target = this.Trans.RetrieveEntity(objRetrieveEntity);

            if (_Target != null)
            {
                // Only a row marked Verified is deleted; the entity is not marked Verified after a
                // delete.
                if(_Target.Verified)
                {
                    this.Trans.DeleteEntity(_Target);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataNotFd",""));
                    return  _Entity;
                }

                             

            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("ITEM_NO","DataNotFd",""));
            }
            
            
            return _Entity;
        }
        #endregion

        #region "USERDEFINE"

        /// <summary>
        /// Hook for extra screen actions; it returns the entity unchanged and ignores cMethod.
        /// </summary>
        public UID02124AE UserDefine(XEventArgs cMethod, UID02124AE _Entity)
        {
            return _Entity;
        }
        #endregion
    
    }
}
