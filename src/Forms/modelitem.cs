/*
 * Wraps one element of a form's XML model and reads its settings from the model's bind entries.
 * Each item holds the whole model node plus its own node name and parent name. nodeset joins the
 * two names into a path, and getattribute looks up /model/bind[@nodeset='path']/@name under the
 * model node. Most properties are thin readers over getattribute: flags are true only for the
 * exact text true(), and numbers are parsed with a fallback of 0. childelements builds a
 * modelitems collection for the rows nested under this element.
 */
using System;
using System.Xml;
using Fendetec.Util;
using Fendetec.Security;

namespace Fendetec.Forms
{
	public class modelitem : IDisposable
	{
		private karomidb obj_db = null;
		private user obj_user = null;
		private string str_nodename = "";
		private string str_parentnode = "";
		/// <summary>
		/// Holds the whole model element, shared with sibling items, not this element's own node.
		/// Every lookup goes through its bind entries.
		/// </summary>
		private XmlNode obj_xmlnode = null;
        private bool IsDisposed = false;
		public modelitem()
		{

		}

		/// <summary>
		/// Get/Set property
		/// set the karomidb Property
		/// </summary>
		public karomidb db
		{
			set
			{
				this.obj_db = value;
			}
			get
			{
				return this.obj_db;
			}
		}

		/// <summary>
		/// Get/Set property
		/// set the user Property
		/// </summary>
		public user loggedinuser
		{
			set
			{
				this.obj_user = value;
			}
			get
			{
				return this.obj_user;
			}
		}

		public string nodename
		{
			set
			{
				this.str_nodename = value;
			}
			get
			{
				return this.str_nodename;
			}
		}

		public string parentnodename
		{
			set
			{
				this.str_parentnode = value;
			}
			get
			{
				return this.str_parentnode;
			}
		}

		public XmlNode modelnode
		{
			set
			{
				this.obj_xmlnode = value;
			}
			get
			{
				return this.obj_xmlnode;
			}
		}

		/// <summary>
		/// Path used to find this element's bind entry: parent/name when a parent is set, else just
		/// the name. Parent orders with node line gives orders/line.
		/// </summary>
		public string nodeset
		{
			get
			{
				string str_nodset = "";
				if (this.str_parentnode != "")
				{
					str_nodset = this.str_parentnode + "/" + this.str_nodename;
				}
				else
				{
					str_nodset = this.str_nodename;
				}
				return str_nodset;
			}
		}

		public string getpropertyxsl(string str_property)
		{
			return "/model/bind[@nodeset='" + this.nodeset + "']/@" + str_property ?? "";
		}

		/// <summary>
		/// Returns the inner text of the found attribute, or an empty string when the lookup finds
		/// nothing.
		/// </summary>
		public string getattribute(string str_property)
		{
			string str_value = "";
			XmlNode obj_node = null;
			xmlutil.getnode(null, this.obj_xmlnode, this.getpropertyxsl(str_property), out obj_node);
			if (obj_node != null)
			{
				str_value = obj_node.InnerText;
			}
			obj_node = null;
			return str_value;
		}

		public int item_type
		{
			get
			{
				int int_type = 0;
				string str_type = "";
				str_type = this.getattribute("type");
				// Maps the bind type text to a code: boolean 3, date 4, decimal 1, currency 30.
				// Any other type, and a missing type, both give 2.
				if (str_type != "" && str_type != null)
				{
					if (str_type == "boolean")
					{
						int_type = 3;
					}
					else if (str_type == "date")
					{
						int_type = 4;
					}
					else if (str_type == "decimal")
					{
						int_type = 1;
					}
					else if (str_type == "currency")
					{
						int_type = 30;
					}
					else
					{
						int_type = 2;
					}
				}
				else
				{
					int_type = 2;
				}
				return int_type;
			}
		}

		public string element_type
		{
			get
			{
				string str_type = "";
				str_type = this.getattribute("etype");
				if (str_type == null)
				{
					str_type = "";
				}
				return str_type;
			}
		}

		public string dataset_id
		{
			get
			{
				string str_val = "";
				str_val = this.getattribute("dataset");
				if (str_val == null)
				{
					str_val = "";
				}
				return str_val;
			}
		}

		public string dataset_value
		{
			get
			{
				return this.getattribute("dataset_value");
			}
		}

		public string dataset_text
		{
			get
			{
				return this.getattribute("dataset_text");
			}
		}

		public bool isrequired
		{
			get
			{
				string str_req = "";
				bool bln_req = false;
				str_req = this.getattribute("required");
				if (str_req != "" && str_req != null)
				{
					// Only the exact text true() counts, so true, 1 or True() read as false. The
					// other flags below use the same test.
					if (str_req == "true()")
					{
						bln_req = true;
					}
				}
				return bln_req;
			}
		}

		public int isdoclocked
		{
			get
			{
				int retval = 0;
				string str_lockdoc = "";
				bool isdoclocked = false;
				str_lockdoc = this.getattribute("lockdoc");
				if (str_lockdoc != "" && str_lockdoc != null)
				{
					if (str_lockdoc == "true()")
					{
						isdoclocked = true;
					}
				}
				// Uses the same true() test as the other flags but returns 1 or 0 instead of a
				// bool.
				if (isdoclocked)
				{
					retval = 1;
				}
				return retval;
			}
		}

		public string display_name
		{
			get
			{
				return this.getattribute("displayname");
			}
		}

		public string mask
		{
			get
			{
				return this.getattribute("mask");
			}
		}

		public bool isreadonly
		{
			get
			{
				string str_req = "";
				bool bln_req = false;
				str_req = this.getattribute("readonly");
				if (str_req != "" && str_req != null)
				{
					if (str_req == "true()")
					{
						bln_req = true;
					}
				}
				return bln_req;
			}
		}

		public string classification
		{
			get
			{
				string str_req = "";
				str_req = this.getattribute("classification");
				if (str_req == null)
				{
					str_req = "";
				}
				return str_req;
			}
		}

		/// <summary>
		/// Description: Specifies whether the element is identity field.
		/// </summary>
		public bool isidfield
		{
			get
			{
				string str_req = "";
				bool bln_req = false;
				str_req = this.getattribute("isidfield");
				if (str_req != "" && str_req != null)
				{
					if (str_req == "true()")
					{
						bln_req = true;
					}
				}
				return bln_req;
			}
		}

		public bool isrepeat
		{
			get
			{
				string str_req = "";
				bool bln_req = false;
				str_req = this.getattribute("isrepeat");
				if (str_req != "" && str_req != null)
				{
					if (str_req == "true()")
					{
						bln_req = true;
					}
				}
				return bln_req;

			}
		}

		public string relevant
		{
			get
			{
				return this.getattribute("relevant");
			}
		}

		public string calculate
		{
			get
			{
				return this.getattribute("calculate");
			}
		}

		public string constraints
		{
			get
			{
				return this.getattribute("constraint");
			}
		}

		public int minoccurs
		{
			get
			{
				string str_value = this.getattribute("minoccurs");
				int int_Result = 0;
				// Missing or non-numeric text, such as unbounded, gives 0, so an explicit 0 cannot
				// be told apart from an absent value. maxoccurs and number_scale follow the same
				// rule.
				if (!int.TryParse(str_value, out int_Result))
				{
					int_Result = 0;
				}
				return int_Result;
			}
		}

		public int maxoccurs
		{
			get
			{
				string str_value = this.getattribute("maxoccurs");
				int int_Result = 0;
				if (!int.TryParse(str_value, out int_Result))
				{
					int_Result = 0;
				}
				return int_Result;
			}
		}

		public int number_scale
		{
			get
			{
				string str_scale = this.getattribute("scale");
				int int_Result = 0;
				if (!int.TryParse(str_scale, out int_Result))
				{
					int_Result = 0;
				}
				return int_Result;
			}
		}

        /// <summary>
        /// Description: Specifies whether the element is set as auto increment in the form definition.
        /// </summary>
        public bool autoincrement
        {
            get
            {
                bool isautoincrement = false;
                string str_autoincrement = this.getattribute("autoincrement");
                if (str_autoincrement != null && str_autoincrement != "")
                {
                    if (str_autoincrement == "true()")
                    {
                        isautoincrement = true;
                    }
                }
                return isautoincrement;
            }
        }

		/// <summary>
		/// Description: Specifies whether the element is set as indexed in the form definition.
		/// </summary>
		public bool indexed
		{
			get
			{
				bool bln_req = false;
				string str_indexed = this.getattribute("indexed");
				if (str_indexed != null && str_indexed != "")
				{
					if (str_indexed == "true()")
					{
						bln_req = true;
					}
				}
				return bln_req;
			}
		}

		/// <summary>
		/// Description: Specifies whether the element is set as unique field in the form definition.
		/// </summary>
		public bool uniquefield
		{
			get
			{
				bool isunique = false;
				string str_unique = this.getattribute("unique");
				if (str_unique != null && str_unique != "")
				{
					if (str_unique == "true()")
					{
						isunique = true;
					}
				}
				return isunique;
			}
		}

		public modelitems childelements
		{
			get
			{
				// Each read creates a new collection that shares this item's db, user and model
				// node. It passes nodename alone, not the full nodeset, to getchildelements.
				modelitems objCol_items = new modelitems();
				objCol_items.db = this.obj_db;
				objCol_items.loggedinuser = this.obj_user;
				objCol_items.modelnode = this.obj_xmlnode;
				objCol_items.getchildelements(this.str_nodename);
				return objCol_items;
			}
		}

		public string maxlength
		{
			get
			{
				return this.getattribute("maxlength");
			}
		}

		public string dataformat
		{
			get
			{
				return this.getattribute("dataformat");
			}
		}

		public string localvalues
		{
			get
			{
				return this.getattribute("localvalues");
			}
		}

		public string remotedataurl
		{
			get
			{
				return this.getattribute("remotedataurl");
			}
		}

		public string displaytype
		{
			get
			{
				return this.getattribute("distype");
			}
		}

		public string importtemplateid
		{
			get
			{
				return this.getattribute("importtemplateid");
			}
		}
        /// <summary>
        /// On explicit Dispose, drops the shared model node, user and db references. Nothing
        /// happens on the finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    this.obj_xmlnode = null;
                    this.obj_user = null;
                    this.obj_db = null;
                    this.IsDisposed = true;

                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        ~modelitem()
        {
            this.Dispose(false);
        }
	}
}
