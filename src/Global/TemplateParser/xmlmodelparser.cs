/*
 * Fills a text template from an XML model. Tags in braces are looked up under /model/instance
 * nodes, tags between ## markers are evaluated as raw XPath, and a few reserved names produce
 * workflow and document links built from database queries and encrypted ids. Setting the template
 * moves each {BlockBegin--name}...{BlockEnd--name} section into a child parser and leaves a {name}
 * placeholder in its place. ParseBlock then parses each child once per matching node and writes
 * the joined output over the placeholder. Callers set the template and Variables first, and call
 * ParseBlock before Parse so that repeated sections expand. db, user, webserver and virtualfolder
 * reach children only as they stand when the template is split.
 */
using System;
using System.Collections.Generic;

namespace Fendetec.Global.TemplateParser
{
    /// <summary>
    /// Holds one template and its extracted child blocks. Each child is itself an xmlmodelparser
    /// that splits its own body when its template is set, so nested blocks form a tree.
    /// </summary>
    public class xmlmodelparser
    {
        /// <summary>
        /// Child parsers keyed by block name and filled by ParseBlocks. A name that is already
        /// present, including one from an earlier assignment of TemplateBlock, makes Dictionary.Add
        /// throw.
        /// </summary>
        private Dictionary<string, xmlmodelparser>  _Blocks = new Dictionary<string, xmlmodelparser>();
        /// <summary>
        /// Template text after block sections have been replaced by {name} placeholders. ParseBlock
        /// later overwrites those placeholders in this field, so the expansion lasts for the life
        /// of the instance.
        /// </summary>
        private string                              _strTemplateBlock;
        /// <summary>
        /// XML model read by Parse() and Parse(int) and by getrepeatnodelist. ParseBlock hands this
        /// same document to every child before parsing it.
        /// </summary>
        private System.Xml.XmlDocument              _hstValues;
        /// <summary>
        /// Output of the most recent Parse call. Each call rebuilds it from _strTemplateBlock.
        /// </summary>
        private string                              _ParsedBlock;
        private bool IsDisposed;
        /// <summary>
        /// These delimit variable tags and block placeholders. Every { in the template, including
        /// one in ordinary markup, must have a } after it or ParseVariables throws.
        /// </summary>
        private string                              VariableTagBegin        = "{";
        private string                              VariableTagEnd          = "}";
        /// <summary>
        /// The begin and end markers are identical, so an XPath tag runs from one ## to the next
        /// ##.
        /// </summary>
        private string                              VariableXSLTagBegin     = "##";
        private string                              VariableXSLTagEnd       = "##";
        /// <summary>
        /// Splits a tag into its field name and modificators, as in {a.b:x:y}. A colon inside an
        /// XPath tag is split the same way.
        /// </summary>
        private string                              ModificatorTag          = ":";
        private string                              ModificatorParamSep     = ",";
        private string                              ConditionTagIfBegin     = "{If--";
        private string                              ConditionTagIfEnd       = "}";
        private string                              ConditionTagElseBegin   = "{Else--";
        private string                              ConditionTagElseEnd     = "}";
        private string                              ConditionTagEndIfBegin  = "{EndIf--";
        private string                              ConditionTagEndIfEnd    = "}";
        /// <summary>
        /// A block opens with {BlockBegin--name} and closes with {BlockEnd--name}. The name is the
        /// text up to the first } after the opening marker.
        /// </summary>
        private string                              BlockTagBeginBegin      = "{BlockBegin--";
        private string                              BlockTagBeginEnd        = "}";
        private string                              BlockTagEndBegin        = "{BlockEnd--";
        private string                              BlockTagEndEnd          = "}";
        private Fendetec.Util.karomidb obj_db;
        /// <summary>
        /// Used for the reserved link and decision names. ParseBlocks copies it into children when
        /// the template is split, so it must be set before TemplateBlock to reach them.
        /// </summary>
        public Fendetec.Util.karomidb db
        {
            get { return obj_db; }
            set { obj_db =value; }
        }
        private Fendetec.Security.user obj_user;
        /// <summary>
        /// Read by getexternaldmslink, which derives a link id from this user's user_kid. It is
        /// copied to children in the same way as db.
        /// </summary>
        public Fendetec.Security.user user
        {
            get { return obj_user; }
            set { obj_user =value; }
        }

        /// <summary>
        /// str_webserver and str_virtualfolder are joined with no separator added to form the
        /// prefix of generated links.
        /// </summary>
        private string str_webserver="";
        private string str_virtualfolder ="";
        private string str_reviewuseremail="";

        /// <summary>
        /// Identifies the reviewer for workitem.decisionlink. A value with @ after its first
        /// character is looked up as a mail id, and any other value as a user. An empty value makes
        /// the decision links empty. ParseBlocks does not copy it into child blocks.
        /// </summary>
        public string reviewuseremail
        {
            get { return str_reviewuseremail; }
            set { str_reviewuseremail = value; }
        }
        /// <summary>
        /// Setting the value runs ParseBlocks at once, so the getter returns the text with blocks
        /// replaced rather than what was assigned. For example,
        /// A{BlockBegin--rows}&lt;td&gt;{o.l.q}&lt;/td&gt;{BlockEnd--rows}B reads back as A{rows}B.
        /// </summary>
        public string TemplateBlock
        {
            get 
            { 
                return _strTemplateBlock; 
            }
            set 
            {
                _strTemplateBlock = value;
                ParseBlocks();
            }
        }

        public string webserver
        {
            get { return str_webserver; }
            set { str_webserver = value; }
        }

        public string virtualfolder
        {
            get { return str_virtualfolder; }
            set { str_virtualfolder = value; }
        }

        /// <summary>
        /// Replacing the document does not reach existing children directly. ParseBlock copies it
        /// into each child just before using it.
        /// </summary>
        public System.Xml.XmlDocument Variables
        {
            get 
            { 
                return _hstValues;
            }
            set 
            {
                _hstValues = value; 
            }
        }

        public Dictionary<string, xmlmodelparser> Blocks
        {
            get 
            { 
                return _Blocks; 
            }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public xmlmodelparser()
        {
            // The template starts empty, so Parse on a fresh instance returns an empty string.
            _strTemplateBlock = "";
        }
        /// <summary>
        /// Nondefault Constructor
        /// </summary>
        /// <param name="FilePath">File name containing template</param>
        public xmlmodelparser(string FilePath)
        {
            // ReadTemplateFromFile assigns TemplateBlock, which already splits the blocks. The
            // following ParseBlocks call therefore scans text whose block tags are now
            // placeholders.
            this.ReadTemplateFromFile(FilePath);
            this.ParseBlocks();
        }
        /// <summary>
        /// Nondefault Templating Constructor
        /// </summary>
        /// <param name="Variables">XML document containing template variables</param>
        public xmlmodelparser(System.Xml.XmlDocument Variables)
        {
            // The template stays null here. It must be set through SetTemplate,
            // SetTemplateFromFile or TemplateBlock before any Parse call, because ParseVariables
            // searches the template string.
            this._hstValues = Variables;
        }
        /// <summary>
        /// Nondefault Templating Constructor
        /// </summary>
        /// <param name="FilePath">File name containing template</param>
        /// <param name="Variables">XML document containing template variables</param>
        public xmlmodelparser(string FilePath, System.Xml.XmlDocument Variables)
        {
            // Splitting blocks does not read Variables, so storing the document after reading the
            // file does not change the result.
            this.ReadTemplateFromFile(FilePath);
            this._hstValues = Variables;
            this.ParseBlocks();
        }

        public void SetTemplateFromFile(string FilePath)
        {
            // Reading the file assigns TemplateBlock, so blocks are split here just as with
            // SetTemplate.
            this.ReadTemplateFromFile(FilePath);
        }
        public void SetTemplate(string TemplateBlock)
        {
            this.TemplateBlock = TemplateBlock;
        }
        /// <summary>
        /// Parse block.
        /// </summary>
        /// <returns>Parsed block.</returns>
        public string Parse()
        {
            // Uses the stored Variables with index 0, so each tag reads its first matching node.
            return this.Parse(this._hstValues,0);
        }

        public string Parse(int int_index)
        {
            // int_index picks which matching node each tag reads. ParseBlock calls this with 0, 1,
            // 2 and so on to produce one copy per repeated row.
            return this.Parse(this._hstValues,int_index);
        }

        /// <summary>
        /// Parse block.
        /// </summary>
        /// <returns>Parsed block.</returns>
        public string Parse(System.Xml.XmlDocument obj_document,int int_index)
        {
            // Brace tags are replaced before ## tags. A ## pair inside a value inserted by the
            // first pass is therefore evaluated by the second pass, while values inserted by the
            // second pass are not scanned again.
            ParseVariables(obj_document, int_index);
            ParseXSLVariables(obj_document, int_index);
            return this._ParsedBlock;
        }

        /// <summary>
        /// Parse block.
        /// </summary>
        public void ParseBlock()
        {
            // Expands one level of blocks. Each child is parsed once per node found by
            // getrepeatnodelist, and the joined text replaces its {name} placeholder. For example,
            // a block whose first tag is {order.lines.qty}, with three row nodes under instance
            // order/lines, gives the child's output for index 0, 1 and 2 concatenated.
            string str_parsedblock = "";
            if (_Blocks.Count > 0)
            {
                foreach (KeyValuePair<string,xmlmodelparser> item in _Blocks)
                {
                    string by = item.Key;
                    // Children keep the document they were last given, so the current one is
                    // copied in before counting and parsing.
                    _Blocks[by].Variables = Variables;
                    str_parsedblock = "";
                    System.Xml.XmlNodeList obj_list = null;
                    // Only the first tag in the child template decides how many copies are made.
                    // The returned bool is ignored, and the list itself is checked below.
                    getrepeatnodelist(_Blocks[by].TemplateBlock,out obj_list);
                    if (obj_list != null && obj_list.Count >0)
                    {
                        for (int int_i = 0; int_i < obj_list.Count; int_i++)
                        {
                            str_parsedblock += _Blocks[by].Parse(int_i); ;
                        }
                    }
                    // A missing or empty list leaves str_parsedblock empty, so the placeholder is
                    // simply removed. The result is written into _strTemplateBlock itself, so a
                    // second call finds no placeholder. ParseBlock is not called on children, so
                    // their own blocks stay as placeholders.
                    _strTemplateBlock = _strTemplateBlock.Replace(VariableTagBegin + by + VariableTagEnd, str_parsedblock);
                }
            }
        }

        private bool getrepeatnodelist(string str_block,out System.Xml.XmlNodeList obj_list)
        {
            // Reads the first brace tag of str_block and returns the nodes it repeats over. Two
            // parts a.b select /model/instance[@id='a']/b, and three parts a.p.n select the p/row
            // elements of instance a, whatever n names. Any other part count leaves obj_list null.
            // Errors are logged and give false.
            bool be_rtrn = false;
            string str_plugintype = "";
            int int_begin = 0;
            int int_end = 0;
            string str_instanceid = "";
            string str_nodename = "";
            obj_list = null;
            try
            {

                if (str_block != "" && str_block != null)
                {
                    // The search starts at 0, so only the first { in the block counts.
                    int_begin = str_block.IndexOf(VariableTagBegin, int_begin);
                    int_end = str_block.IndexOf(VariableTagEnd, int_begin + this.VariableTagBegin.Length);
                    if (int_end == -1)
                    {
                        // This is caught below, so a block with no closing } yields a null list
                        // and an empty expansion.
                        throw new Exception(string.Format("Index {0}: could not find Variable End Tag", int_begin));
                    }
                    // Modificators are not stripped here, so in {a.b:x} the text b:x becomes part
                    // of the XPath.
                    string[] arr_param = str_block.Substring(int_begin + VariableTagBegin.Length, int_end - int_begin - VariableTagBegin.Length).Split('.');
                    if (arr_param != null )
                    {
                        if (arr_param.Length == 2)
                        {
                            str_instanceid = arr_param[0];
                            str_nodename = arr_param[1];
                            // Reads _hstValues, which ParseBlock has set to the same document as
                            // the child's Variables.
                            Fendetec.Util.xmlutil.getnodelist(null,_hstValues, "/model/instance[@id='" + str_instanceid + "']/" + str_nodename, out obj_list);
                        }
                        else if (arr_param.Length == 3)
                        {
                            str_instanceid = arr_param[0];
                            str_plugintype = arr_param[1];
                            str_nodename = arr_param[2];
                            // Selects the row elements, so each row yields one output copy.
                            Fendetec.Util.xmlutil.getnodelist(null, _hstValues, "/model/instance[@id='" + str_instanceid + "']/" + str_plugintype + "/row", out obj_list);
                        }

                        if (obj_list != null && obj_list.Count > 0)
                        {
                            be_rtrn = true;
                        }
                    }                  
                }
            }
            catch (Exception ex)
            {
                Fendetec.Util.errorlogger.logerror(ex, " Fendetec.Global.xmlmodelparser - Error while getrepeatnodelist " + str_block );
            }
            return be_rtrn;
        }

        /// <summary>
        /// Parse block.
        /// </summary>
        /// <param name="FilePath">File name to create with parsed block.</param>
        /// <param name="ReplaceIfExists">Replace existing file if exists.</param>
        /// <returns>Success status.</returns>
        public bool ParseToFile(string FilePath, bool ReplaceIfExists)
        {
            // An existing file is kept only when ReplaceIfExists is false. Otherwise
            // File.CreateText overwrites it, and any I/O error propagates to the caller.
            if (System.IO.File.Exists(FilePath) && !ReplaceIfExists)
            {
                return false;
            }
            else
            {
                System.IO.StreamWriter sw = System.IO.File.CreateText(FilePath);
                // Parse uses the stored Variables with index 0 and does not call ParseBlock, so
                // blocks must be expanded beforehand.
                sw.Write(this.Parse());
                sw.Close();
                return true;
            }
        }

        /// <summary>
        /// Read template from file.
        /// </summary>
        /// <param name="FilePath">File name to read.</param>
        private void ReadTemplateFromFile(string FilePath)
        {
            if (!System.IO.File.Exists(FilePath))
            {
                // A missing file is reported as an ArgumentException before any stream is opened.
                throw new ArgumentException("Template file does not exist.");
            }
            System.IO.StreamReader sr = new System.IO.StreamReader(FilePath);
            // Assigning the property rather than the field triggers ParseBlocks on the text just
            // read.
            this.TemplateBlock = sr.ReadToEnd();
            sr.Close();
        }

        /// <summary>
        /// Parse blocks.
        /// </summary>
        private void ParseBlocks()
        {
            // Scans for block begin tags, moves each block body into a new child parser and puts
            // {name} where the whole block was. For example, A{BlockBegin--r}x{BlockEnd--r}B gives
            // a child template of x and leaves A{r}B.
            int int_prev = 0;
            int int_b;
            string BlockName;
            while ((int_prev = _strTemplateBlock.IndexOf(BlockTagBeginBegin, int_prev)) != -1)
            {
                int_b = int_prev;  // Block tag begin
                int_prev += BlockTagBeginBegin.Length;
                int EOBTag1Index = _strTemplateBlock.IndexOf(BlockTagBeginEnd, int_prev); // End or block tag end index
                if (EOBTag1Index == -1)
                {
                    throw new Exception("Could not find BlockTagBeginEnd");
                }
                BlockName = _strTemplateBlock.Substring(int_prev, EOBTag1Index - int_prev);
                int_prev = EOBTag1Index + BlockTagBeginEnd.Length;
                int BlockEndBlockindex;
                string BlockClosingTag = BlockTagEndBegin + BlockName + BlockTagEndEnd;
                // The closing tag is matched by name after the opening tag. Blocks with other
                // names inside this one stay in the body and are split when the child's
                // TemplateBlock is set.
                BlockEndBlockindex = _strTemplateBlock.IndexOf(BlockClosingTag, int_prev);
                if (BlockEndBlockindex == -1)
                {
                    throw new Exception("Could not find End of Block with name '" + BlockName + "' Code " + BlockClosingTag);
                }
                xmlmodelparser obj_xmlmodelparser = new xmlmodelparser();
                // These values are copied now, so later changes to this parser's db, user,
                // webserver or virtualfolder do not reach the child.
                obj_xmlmodelparser.db = obj_db;
                obj_xmlmodelparser.user =obj_user;
                obj_xmlmodelparser.webserver = webserver;
                obj_xmlmodelparser.virtualfolder = virtualfolder;
                // Setting the child's TemplateBlock runs ParseBlocks on the body, which splits
                // nested blocks recursively.
                obj_xmlmodelparser.TemplateBlock = _strTemplateBlock.Substring(int_prev, BlockEndBlockindex - int_prev);
                // A second block with the same name makes Add throw.
                this._Blocks.Add(BlockName, obj_xmlmodelparser);
                // Removes everything from the opening marker through the end of the closing tag,
                // then inserts the placeholder at the same position.
                _strTemplateBlock = _strTemplateBlock.Remove(int_b, BlockEndBlockindex - int_b + BlockClosingTag.Length);
                _strTemplateBlock = _strTemplateBlock.Insert(int_b, VariableTagBegin + BlockName + VariableTagEnd);
                // Scanning resumes at the inserted placeholder, so a following block is found
                // next.
                int_prev = int_b;
            }
        }

        /// <summary>
        /// Parse variables.
        /// </summary>
        private void ParseVariables(System.Xml.XmlDocument obj_document,int int_index)
        {
            int int_prevoccurence = 0;
            // The pass works on _ParsedBlock and leaves the template unchanged, so Parse can be
            // repeated with other indexes.
            _ParsedBlock = _strTemplateBlock;

            while ((int_prevoccurence = this._ParsedBlock.IndexOf(VariableTagBegin, int_prevoccurence)) != -1)
            {
                // EVALUATE expression begin tag //
                int EOETag1Index = this._ParsedBlock.IndexOf(VariableTagEnd, int_prevoccurence + VariableTagBegin.Length); // End of eveluation begin tag 
                if (EOETag1Index == -1)
                {
                    throw new Exception(string.Format("Index {0}: could not find Variable End Tag", int_prevoccurence));
                }
                string Evaluator = this._ParsedBlock.Substring(int_prevoccurence + VariableTagBegin.Length, EOETag1Index - int_prevoccurence - VariableTagBegin.Length);
                // For example, {inv.total:x(2):y} gives the field inv.total and the modificators
                // x(2) and y, which are applied left to right.
                string[] ModSep = Evaluator.Split(ModificatorTag.ToCharArray());
                Evaluator = ModSep[0];

                string Value = string.Empty;
                bool exist = false;
                string value = getvalue(obj_document, Evaluator, int_index,1,out exist);
                // When the lookup reports not found, the value stays empty even if getvalue built
                // a link. See getvalue for how the reserved names set exist.
                if (exist && value != null)
                {
                    Value = value;
                }

                for (int i = 1; i < ModSep.Length; i++)
                {
                    // Each modificator transforms the value in turn. An unknown one throws and
                    // ends the whole Parse.
                    ApplyModificator(ref Value, ModSep[i]);
                }

                _ParsedBlock = _ParsedBlock.Substring(0, int_prevoccurence)
                    + Value + _ParsedBlock.Substring(EOETag1Index + VariableTagEnd.Length);
                // Skipping past the inserted value keeps any { inside it from being read as a tag.
                // For example, replacing {a.b} at position 5 with xy resumes the search at 7.
                int_prevoccurence += Value.Length;
            }
        }

        /// <summary>
        /// Parse xsl variables.
        /// </summary>
        private void ParseXSLVariables(System.Xml.XmlDocument obj_document, int int_index)
        {
            // This is the second pass over _ParsedBlock. The tag text is evaluated as an XPath
            // against the document rather than being mapped through /model/instance.
            int int_prevoccurence = 0;
            while ((int_prevoccurence = this._ParsedBlock.IndexOf(VariableXSLTagBegin, int_prevoccurence)) != -1)
            {
                // EVALUATE expression begin tag //
                int EOETag1Index = this._ParsedBlock.IndexOf(VariableXSLTagEnd, int_prevoccurence + VariableXSLTagBegin.Length); // End of eveluation begin tag 
                if (EOETag1Index == -1)
                {
                    throw new Exception(string.Format("Index {0}: could not find Variable End Tag", int_prevoccurence));
                }
                string Evaluator = this._ParsedBlock.Substring(int_prevoccurence + VariableXSLTagBegin.Length, EOETag1Index - int_prevoccurence - VariableXSLTagBegin.Length);
                string[] ModSep = Evaluator.Split(ModificatorTag.ToCharArray());
                Evaluator = ModSep[0];

                string Value = string.Empty;
                bool exist = false;
                // Tag type 2 makes getparametervalue use the text as the XPath itself.
                string value = getvalue(obj_document, Evaluator, int_index, 2, out exist);
                if (exist && value != null)
                {
                    Value = value;
                }

                for (int i = 1; i < ModSep.Length; i++)
                {
                    ApplyModificator(ref Value, ModSep[i]);
                }

                _ParsedBlock = _ParsedBlock.Substring(0, int_prevoccurence)
                    + Value + _ParsedBlock.Substring(EOETag1Index + VariableXSLTagEnd.Length);
                // Skipping the inserted value stops a ## inside it from being read as a new tag.
                int_prevoccurence += Value.Length;
            }
        }

        private string getworkitemdecision(string str_workitemid)
        {
            // Lists the transition names leaving the work item, joined with /. An empty name
            // becomes Not Set, so Approve, empty and Reject give Approve/Not Set/Reject. No rows
            // give an empty string.
            string decision = "";
            System.Data.DataSet ds_data = null;
            try
            {
                    // Single quotes in the id are doubled before it goes into the SQL. datadb
                    // prefixes the table name, and nolock follows the alias.
                    string str_query = "select transition_name from "+ obj_db.datadb +"wf_transition wf_transition " + obj_db.nolock+ " where from_workitem_id='" + str_workitemid.Replace("'", "''") + "'";

                    obj_db.GetDataSet(str_query, out ds_data);
                    if (ds_data != null)
                    {
                        if (ds_data.Tables[0].Rows.Count > 0)
                        {
                            for (int int_i = 0; int_i < ds_data.Tables[0].Rows.Count; int_i++)
                            {
                                string str_linkname =ds_data.Tables[0].Rows[int_i][0].ToString();
                                if (str_linkname == "" || str_linkname == null)
                                {
                                    str_linkname = "Not Set";
                                }
                                if (decision != "")
                                {
                                    decision += "/";
                                }
                                decision += str_linkname;
                            }
                        }
                        ds_data.Dispose();
                    }
                    ds_data = null;
            }
            catch (System.Exception err)
            {
                // Errors are logged, and whatever was joined so far is returned.
                Fendetec.Util.errorlogger.logerror(err, " Fendetec.Global.getworkitemdecision");
            }

            return decision;
        }
        /// <summary>
        /// Get transaction id.
        /// </summary>
        public int gettransactionid(string str_kid, string str_packageid, out string str_transactionid)
        {
            // Encrypts str_kid with Triple DES in ECB mode, using the MD5 hash of str_packageid as
            // the key, and returns it as Base64. The result code is 0 on success and -1 on
            // failure, in which case the output stays empty. The same kid and package id always
            // give the same text.
            str_transactionid = "";
            int int_result = -1;
            string Key = "";
            System.Security.Cryptography.MD5CryptoServiceProvider objMD5 = null;
            System.Security.Cryptography.TripleDESCryptoServiceProvider objTripleDESDecr = null;
            try
            {
                Key = str_packageid;
                byte[] btMessageBytes;
                System.Text.UTF8Encoding objUniCode = new System.Text.UTF8Encoding();
                objMD5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

                // MD5 yields 16 bytes, a key length TripleDES accepts.
                byte[] ByteArray = objMD5.ComputeHash(objUniCode.GetBytes(Key));

                objTripleDESDecr = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
                objTripleDESDecr.Key = ByteArray;
                objTripleDESDecr.Mode = System.Security.Cryptography.CipherMode.ECB;
                // PKCS7 always adds 1 to 8 bytes, so a 16-byte kid becomes 24 bytes of cipher text
                // and 32 Base64 characters.
                objTripleDESDecr.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                byte[] EncryptingMessageBytes = objUniCode.GetBytes(str_kid);
                btMessageBytes = objTripleDESDecr.CreateEncryptor().TransformFinalBlock(EncryptingMessageBytes, 0, EncryptingMessageBytes.Length);
                str_transactionid = Convert.ToBase64String(btMessageBytes);
                int_result = 0;
            }
            catch (System.Exception err)
            {
                Fendetec.Util.errorlogger.logerror(err, " Fendetec.Global.gettransactionid");
            }
            finally
            {
                // This runs on both the success and failure paths and releases the crypto objects.
                if (objTripleDESDecr != null) objTripleDESDecr.Clear();
                if (objMD5 != null) objMD5.Clear();
            }
            return int_result;
        }

        private string getworkitemdecisionlink(string str_workitemid, string str_templateid, string str_worflowid)
        {
            string decision = "";
            System.Data.DataSet ds_data = null;
            string str_transitioninstance ="";

            try
            {
                // Without a reviewer identity, no decision links are produced.
                if (str_reviewuseremail ==""  || str_reviewuseremail ==null)
                {
                    return "";
                }

                string str_userkid = "";
                // An @ at index 0, or no @ at all, sends the value to loaduser instead of
                // loadbymailid.
                if (str_reviewuseremail.IndexOf("@") >0 )
                {
                    // This local obj_user hides the field of the same name, so the parser's own
                    // user is left untouched.
                    Fendetec.Security.user obj_user = new Fendetec.Security.user();
                    obj_user.db = obj_db;
                    obj_user.loadbymailid(str_reviewuseremail);
                    if (obj_user.ifexists)
                    {
                        str_userkid = obj_user.user_kid;
                    }
                    obj_user.Dispose();
                    obj_user = null;
                }
                else
                {
                    Fendetec.Security.user obj_user = new Fendetec.Security.user();
                    obj_user.db = obj_db;
                    obj_user.loaduser(str_reviewuseremail);
                    if (obj_user.ifexists)
                    {
                        str_userkid = obj_user.user_kid;
                    }
                    obj_user.Dispose();
                    obj_user = null;
                }
                if (str_userkid == "" || str_userkid == null)
                {
                    // An unknown reviewer gives an empty result before any transition query runs.
                    return "";
                }
                string str_query = "select transition_name,wf_transition.display_name,transition_instance_id from " + obj_db.datadb + "wf_transition wf_transition " + obj_db.nolock + " where from_workitem_id='" + str_workitemid.Replace("'", "''") + "'";
                
                obj_db.GetDataSet(str_query, out ds_data);
                if (ds_data != null)
                {
                    if (ds_data.Tables[0].Rows.Count > 0)
                    {
                        for (int int_i = 0; int_i < ds_data.Tables[0].Rows.Count; int_i++)
                        {
                            string str_linkname = ds_data.Tables[0].Rows[int_i][0].ToString();
                            str_transitioninstance = ds_data.Tables[0].Rows[int_i][2].ToString();
                            // Column 1 is the display name and column 0 the transition name.
                            // getlinkname prefers the display name.
                            str_linkname = getlinkname(ds_data.Tables[0].Rows[int_i][1].ToString(), str_linkname);
                            string str_transactionid = "";
                            string str_transactionid_tenantdb = "";
                            string str_transactionid_tenant = "";
                            string str_actuallink = "";
                            string str_hiddenlink = "";
                            // The reviewer kid, tenant database id and tenant id are each
                            // encrypted with the workflow id as the key. The return codes are not
                            // checked, so a failed encryption leaves that parameter empty in the
                            // link.
                            gettransactionid(str_userkid, str_worflowid, out str_transactionid);
                            gettransactionid(obj_db.serverconfig.tenantdbid, str_worflowid, out str_transactionid_tenantdb);
                            gettransactionid(obj_db.serverconfig.tenantid, str_worflowid, out str_transactionid_tenant);

                            str_actuallink = str_webserver + str_virtualfolder + "/workflow/client/flow/approvelink.aspx?kid=LOGIN&companyid=" + obj_db.companyid  + "&tdid=" + str_transactionid_tenantdb + "&teid=" + str_transactionid_tenant + "&packageid=" + str_worflowid + "&wid=" + str_workitemid + "&t_id=" + str_transitioninstance + "&tranid=" + str_transactionid;

                            // Each transition becomes one anchor whose text is the chosen link
                            // name.
                            str_hiddenlink = "<a href=\"" + str_actuallink + "\">" + str_linkname + "</a>";

                            if (decision != "")
                            {
                                // Anchors are joined with a spaced vertical bar.
                                decision += " | ";
                            }
                            decision += str_hiddenlink;
                        }
                    }
                    ds_data.Dispose();
                }
                ds_data = null;
            }
            catch (System.Exception err)
            {
                // Errors are logged, and anchors built before the failure are still returned.
                Fendetec.Util.errorlogger.logerror(err, " Fendetec.Global.getworkitemdecision");
            }

            return decision;
        }

        public string getlinkname(string str_displayname, string str_linkname)
        {
            // The display name wins, then the transition name, and Not Set when both are empty or
            // null.
            string str_name = "";
            if (str_displayname != "" && str_displayname != null)
            {
                str_name = str_displayname;
            }
            else if (str_linkname != "" && str_linkname != null)
            {
                str_name = str_linkname;
            }
            else
            {
                str_name = "Not Set";
            }

            return str_name;
        }

        private string getexternaldmslink( string str_fileid,string str_url)
        {
            // A new id is generated from the current user's kid. The file URL is stored under that
            // id through emaillink.add, and the returned address points to the resolve page
            // carrying the id and the encrypted tenant values. Errors, including a null user, are
            // logged and give an empty string.
            string be_rtrn = "";
            string str_endpoints = "";
            string str_transactionid = "";
            string str_actuallink = "";
            string str_actual_tenantdb = "";
            string str_actual_tenant = "";
            try
            {
                str_endpoints = "001";
                string str_packageid = "";
                str_packageid = Fendetec.Util.glbfunctions.getuniquenumber(obj_user.user_kid); 
                gettransactionid(obj_db.serverconfig.tenantdbid, str_packageid, out str_actual_tenantdb);
                gettransactionid(obj_db.serverconfig.tenantid, str_packageid, out str_actual_tenant);

                // This stored target has no webserver prefix, only virtualfolder followed by the
                // page path.
                str_actuallink = virtualfolder +str_url + "?oid=" + str_fileid + "&otype=2002";

                str_transactionid = str_webserver + str_virtualfolder + "/link/client/resolve.aspx?kid=ANONYMOUS&companyid=" + obj_db.companyid + "&tdid=" + str_actual_tenantdb + "&linkid=" + str_packageid + "&teid=" + str_actual_tenant;

                Fendetec.Messaging.emaillink obj_sendmail = new Fendetec.Messaging.emaillink();
                obj_sendmail.db = obj_db;
                obj_sendmail.loggedinuser = obj_user;
                // The target is registered before the resolve URL is returned, so the id in that
                // URL already has an entry.
                obj_sendmail.add(str_endpoints, str_actuallink, str_packageid);
                obj_sendmail.Dispose();
                return str_transactionid;
            }
            catch (System.Exception err)
            {
                Fendetec.Util.errorlogger.logerror(err, " Fendetec.Global.getworkitemdecision");
            }
            return be_rtrn;
        }

        /// <summary>
        /// Get variable or value from name.
        /// </summary>
        /// <returns></returns>
        private string getvalue(System.Xml.XmlDocument obj_document, string str_fieldname, int int_index,int int_tagtype,out bool bool_exist)
        {
            // Reserved names build links or query the database, and all other names are looked up
            // in the document. Errors are logged and give an empty string.
            bool_exist = false;
            string str_rtrn = "";
            try
            {
                if (str_fieldname != "" && str_fieldname != null) 
                {
                    if (str_fieldname == "workitem.link" || str_fieldname == "workflow.link" || str_fieldname == "workflow.currentlink" || str_fieldname == "workitem.decision" || str_fieldname == "workitem.decisionlink")
                    {
                        string str_workflowid = "";
                        string str_templateid = "";
                        string str_workitemid = "";
                        string str_url = "";
                        // bool_exist ends as the result of the last lookup, workflow.definitionid.
                        // Callers drop the built value when it is false, so these names produce
                        // output only when the definition id is in the model.
                        str_workflowid = getparametervalue(obj_document, "workflow.workflowid", int_index, int_tagtype,out bool_exist);
                        str_workitemid = getparametervalue(obj_document, "workitem.workitemid", int_index, int_tagtype, out bool_exist);
                        str_templateid = getparametervalue(obj_document, "workflow.definitionid", int_index, int_tagtype, out bool_exist);
                             
                        if (str_fieldname == "workflow.link")
                        {
                            str_url = str_webserver + str_virtualfolder + "/workflow/client/flow/displayworkflow.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&templateid=" + str_templateid + "&packageid=" + str_workflowid;
                            str_rtrn = "<a href=\"" + str_url + "\">Link</a>";
                        }
                        else if (str_fieldname == "workitem.link")
                        {
                            str_url = str_webserver + virtualfolder + "/workflow/client/flow/approve.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&wid=" + str_workitemid + "&templateid=" + str_templateid + "&packageid=" + str_workflowid;
                            str_rtrn = "<a href=\"" + str_url + "\">Link</a>";
                        }
                        else if (str_fieldname == "workflow.currentlink")
                        {
                            str_url = str_webserver + str_virtualfolder + "/workflow/client/flow/currentactivity.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&templateid=" + str_templateid + "&packageid=" + str_workflowid;
                            str_rtrn = "<a href=\"" + str_url + "\">Link</a>";
                        }
                        else if (str_fieldname == "workitem.decision")
                        {
                            str_rtrn = getworkitemdecision( str_workitemid);
                        }
                        else if (str_fieldname == "workitem.decisionlink")
                        {
                            str_rtrn = getworkitemdecisionlink( str_workitemid, str_templateid, str_workflowid);
                        }
                    }
                    else if (str_fieldname == "dmsfile.doclink" || str_fieldname=="dmsfile.metalink" || str_fieldname == "dmsfile.proplink" || str_fieldname=="dmsfile.externaldownloadlink")
                    {
                        string str_fileid ="";
                        string str_repositoryid = "";
                        string str_url = "";
                        // Here bool_exist ends as the result of the dmsfile.repository_id lookup,
                        // which decides whether callers keep the link.
                        str_fileid = getparametervalue(obj_document, "dmsfile.fileid", int_index, int_tagtype, out bool_exist);
                        str_repositoryid = getparametervalue(obj_document, "dmsfile.repository_id", int_index, int_tagtype, out bool_exist);
                        if (str_fieldname == "dmsfile.doclink")
                        {
                            str_url = str_webserver + str_virtualfolder + "/dms/filemanager/file/viewdoc.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&repositoryid=" + str_repositoryid + "&oid=" + str_fileid + "&otype=2002" ?? "";
                        }
                        else if (str_fieldname == "dmsfile.metalink")
                        {
                            str_url = str_webserver + str_virtualfolder + "/dms/filemanager/file/viewrecord.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&repositoryid=" + str_repositoryid + "&oid=" + str_fileid + "&otype=2002"??"";
                        }
                        else if (str_fieldname == "dmsfile.proplink")
                        {
                            str_url = str_webserver + str_virtualfolder + "/dms/filemanager/common/properties.aspx?kid=LOGIN&companyid=" + obj_db.companyid + "&repositoryid=" + str_repositoryid + "&oid=" + str_fileid + "&otype=2002"??"";
                        }
                        else if (str_fieldname == "dmsfile.externaldownloadlink")
                        {
                            str_url = getexternaldmslink(str_fileid, "/dms/filemanager/file/anonymousviewcontent.aspx");
                        }
                        // All four names are wrapped in an anchor, even when getexternaldmslink
                        // returned an empty URL.
                        str_rtrn = "<a href=\"" + str_url + "\">Link</a>";
                    }
                    else 
                    {
                        // Any other name is a plain field lookup.
                        str_rtrn = getparametervalue(obj_document, str_fieldname, int_index, int_tagtype, out bool_exist);
                    }
                }
            }
            catch (System.Exception err)
            {
                Fendetec.Util.errorlogger.logerror(err, " Fendetec.Global.xmlmodelparser - Error while gevalue " + str_fieldname);
            }
            return str_rtrn;
        }

        private string getparametervalue(System.Xml.XmlDocument obj_document, string str_fieldname, int int_index, int int_tagtype, out bool bool_exist)
        {
            // Returns the InnerText of the node at int_index, or of the first node when fewer
            // nodes match. No match returns an empty string with bool_exist false.
            bool_exist = false;
            string str_rtrn = "";
            string str_headname = "";
            string str_plugintype = "";
            string str_nodename = "";
            System.Xml.XmlNodeList obj_list = null;

            try
            {
                if (int_tagtype == 1)
                {
                    if (str_fieldname != "" && str_fieldname != null)
                    {
                        // For example, order.lines.qty with index 2 selects
                        // /model/instance[@id='order']/lines/row/qty and reads the third match, or
                        // the first if only two exist.
                        string[] arr_param = str_fieldname.Split('.');
                        if (arr_param != null)
                        {
                            if (arr_param.Length == 2)
                            {
                                str_headname = arr_param[0];
                                str_nodename = arr_param[1];
                                Fendetec.Util.xmlutil.getnodelist(null, obj_document, "/model/instance[@id='" + str_headname + "']/" + str_nodename, out obj_list);
                                
                            }
                            else if (arr_param.Length == 3)
                            {
                                str_headname = arr_param[0];
                                str_plugintype = arr_param[1];
                                str_nodename = arr_param[2];
                                Fendetec.Util.xmlutil.getnodelist(null, obj_document, "/model/instance[@id='" + str_headname + "']/" + str_plugintype + "/row/" + str_nodename, out obj_list);
                            }

                            // Names with one part or more than three parts leave obj_list null and
                            // return an empty string.
                            if (obj_list != null)
                            {
                                if (obj_list.Count >= int_index +1 )
                                {
                                    str_rtrn = obj_list[int_index].InnerText;
                                    bool_exist = true;
                                }
                                else if (obj_list.Count > 0)
                                {
                                    str_rtrn = obj_list[0].InnerText;
                                    bool_exist = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Tag type 2 uses the field text as the XPath itself.
                    Fendetec.Util.xmlutil.getnodelist(null, obj_document, str_fieldname, out obj_list);
                    if (obj_list != null)
                    {
                        if (obj_list.Count >= int_index + 1)
                        {
                            str_rtrn = obj_list[int_index].InnerText;
                            bool_exist = true;
                        }
                        else if (obj_list.Count > 0)
                        {
                            str_rtrn = obj_list[0].InnerText;
                            bool_exist = true;
                        }
                    }
                }
                obj_list = null;
            }
            catch (System.Exception err)
            {
                Fendetec.Util.errorlogger.logerror(err, " Fendetec.Global.xmlmodelparser - Error while getparametervalue " + str_fieldname);
            }
            return str_rtrn;
        }

        /// <summary>
        /// Apply modificator to template.
        /// </summary>
        internal void ApplyModificator(ref string Value, string Modificator)
        {
            string modstring = "";
            string modparam = "";
            int temp1, temp2;
            if ((temp1 = Modificator.IndexOf("(")) != -1)
            {
                temp2 = Modificator.IndexOf(")", temp1);
                if (temp2 == -1)
                {
                    throw new Exception("Incorrect modificator expression");
                }
                modstring = Modificator.Substring(0, temp1).ToUpper();
                // Any text after the closing parenthesis is ignored.
                modparam = Modificator.Substring(temp1 + 1, temp2 - temp1 - 1);
            }
            else
            {
                modstring = Modificator.ToUpper();
            }

            // For example, x(1, 2) gives the type name X and the parameters 1 and 2 after
            // trimming. Without parentheses, the parameter array holds one empty string.
            string[] prms = modparam.Split(ModificatorParamSep.ToCharArray());
            for (int i = 0; i < prms.Length; i++)
            {
                prms[i] = prms[i].Trim(); // remove spaces
            }

            try
            {
                // The name is not assembly-qualified, so Type.GetType searches only the calling
                // assembly and the core library.
                System.Type type = System.Type.GetType("Fendetec.Global.TemplateParser.Modificators." + modstring);
                // A type that is not a Modificator subclass is skipped silently and leaves the
                // value unchanged.
                if (type.IsSubclassOf(System.Type.GetType("Fendetec.Global.TemplateParser.Modificators.Modificator")))
                {
                    Fendetec.Global.TemplateParser.Modificators.Modificator result = (Fendetec.Global.TemplateParser.Modificators.Modificator)Activator.CreateInstance(type);
                    result.Apply(ref Value, prms);
                }
            }
            catch
            {
                // Any failure is reported as a missing modificator, including an unknown name that
                // gives a null type or an exception thrown inside Apply.
                throw new Exception(string.Format("Could not find modificator '{0}'", modstring));
            }
        }

        public void  disposechilds()
        {
            if (_Blocks.Count > 0)
            {
                // Iterates over a copy because assigning null to an entry changes the dictionary,
                // which would invalidate an enumerator over it.
                foreach (KeyValuePair<string, xmlmodelparser> item in new List<KeyValuePair<string, xmlmodelparser>>(_Blocks))
                {
                    string key = item.Key;
                    if (_Blocks[key] != null)
                    {
                        // A child's Dispose only clears its db and user and leaves its own blocks
                        // in place. The keys stay in _Blocks with null values.
                        _Blocks[key].Dispose();
                        _Blocks[key] = null;
                    }
                }
            }
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            // Only the explicit path clears the references and marks the instance disposed. The
            // finalizer's call with false does nothing, and IsDisposed makes a repeated call a
            // no-op.
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    obj_db = null;
                    obj_user = null;
                    IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// The class declaration does not list IDisposable, so this method is called directly
        /// rather than through a using statement.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running once Dispose has been called explicitly.
            GC.SuppressFinalize(this);
        }
        ~xmlmodelparser()
        {
            Dispose(false);
        }
    }
}
