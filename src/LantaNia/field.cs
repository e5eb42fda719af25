/*
 * Wraps one XML element of a form instance. value reads and writes the element's text, xml
 * replaces the whole element, and attributes are read and written directly on the node. Writes
 * through value or xml mark both the element and its enclosing instance with Update="1". An
 * element with row children is a repeating section. items lazily builds an elementitems of its
 * children, and addrow, deleterow and deleteallrows edit the rows in the XML, then rebuild items
 * so the collection matches the document.
 */
using System;
using System.Xml;
using System.Xml.XPath;
namespace LantaNia
{
    public class field : IDisposable
	{
        private XmlNode obj_element;
        private string str_parent;
        private bool IsDisposed;
        private LantaNia.elementitems obj_elementitems;

		public field()
		{
		}
        public void getattribute( string str_name, out string str_value )
        {
            XmlElement obj_col = (XmlElement)obj_element;
            str_value = obj_col.GetAttribute(str_name);
            obj_col = null;
        }

        public void setattribute(string str_name, string str_value)
        {
            XmlElement obj_col = (XmlElement)obj_element;
            obj_col.SetAttribute(str_name, str_value);
        }
        

        /// <summary>
        /// Marks this element and its enclosing node with Update="1". If the parent is named
        /// instance (in any case), that parent is used. Otherwise the element is taken to be a
        /// column inside a row, and the node three levels up is used (column, row, repeat element,
        /// instance). The element must have a parent.
        /// </summary>
        private void setformstatus()
        {
            XmlNode obj_node = null;
            this.setattribute("Update", "1");
            XmlNode obj_parentnode = obj_element.ParentNode;
            if (obj_parentnode.Name.ToLower() == "instance")
            {
                obj_node = obj_parentnode;
            }
            else
            {
                obj_node = obj_element.ParentNode.ParentNode.ParentNode;
            }
            this.setattribute(obj_node, "Update", "1");
            obj_parentnode = null;
            obj_node = null;
        }

        internal XmlNode xmlelement
        {
            get { return obj_element; }
            set { obj_element = value; }
        }

        internal string parent
        {
            set { str_parent = value; }
        }

        /// <summary>
        /// Parent id, a dot, then the element name, e.g. parent "order" and element "qty" give
        /// "order.qty".
        /// </summary>
        public string fullid
        {
            get 
            {
                return str_parent + "." + id;
            }
        }
        public string id
        {
            get 
            {
                string str_id = "";
                if (obj_element != null)
                {
                    str_id = this.obj_element.Name;
                }
                return str_id;
            }
        }
        public string xml
        {
            get
            {
                string str_value = "";
                if (obj_element != null)
                {
                    str_value = obj_element.OuterXml;
                }
                return str_value;
            }
            // Parses the new XML, appends an imported copy under the same parent, removes the old
            // node, rebinds to the copy and reloads its children. The new node goes to the end of
            // the parent, so its position among its siblings can change. Null or empty XML
            // replaces nothing but still marks the update, and malformed XML makes LoadXml throw.
            set
            {
                if (obj_element != null)
                {
                    XmlNode obj_parentnode = this.obj_element.ParentNode;
                    if (obj_parentnode != null)
                    {
                        XmlNode obj_newnode;
                        this.appendnode(null, obj_parentnode, value, out obj_newnode);
                        if (obj_newnode != null)
                        {
                            obj_parentnode.RemoveChild(this.obj_element);
                            this.obj_element = obj_newnode;
                            this.obj_elementitems = null;
                            this.loadchilds();
                        }
                    }
                    this.setformstatus();
                    obj_parentnode = null;
                }
            }
        }
        /// <summary>
        /// The node is parsed in a separate XmlDocument, so it must be imported into the parent's
        /// owner document before AppendChild accepts it.
        /// </summary>
        private void appendnode(XmlNamespaceManager obj_ns, XmlNode obj_parent, string str_xml, out XmlNode obj_node)
        {
            XmlNode obj_returnnode = null;
            System.Xml.XmlDocument obj_document = null;
            if (str_xml != null && str_xml != "")
            {
                obj_document = new System.Xml.XmlDocument();
                using (obj_document as IDisposable)
                {
                    obj_document.LoadXml(str_xml);
                    XmlNode obj_importnode = obj_parent.OwnerDocument.ImportNode(obj_document.DocumentElement, true);
                    using (obj_importnode as IDisposable)
                    {
                        obj_returnnode = obj_parent.AppendChild(obj_importnode);
                    }
                    obj_importnode = null;
                }
            }
            obj_document = null;
            obj_node = obj_returnnode;
            obj_returnnode = null;
        }


        /// <summary>
        /// Returns "" when no element is bound; GetAttribute also yields "" for a missing
        /// attribute.
        /// </summary>
        public string getattribute( string name )
        {
            string str_result = "";
            if (obj_element != null)
            {
                getattribute( name, out str_result );
            }
            return str_result;
        }

        //save last value
        public void setpreviousvalue()
        {
            // A plain element copies its current text into the prevvalue attribute. A repeating
            // element recurses into every column of every row. Any exception is swallowed, so a
            // failure part-way leaves some prevvalue attributes updated and others not.
            try
            {
                if (!ismultiple)
                {
                    this.setattribute("prevvalue", value);
                }
                else
                {
                    int int_count;
                    int int_countelements;
                    elementitems obj_elements;
                    LantaNia.fields obj_field;
                    obj_elements = this.items;
                    if (obj_elements != null)
                    {
                        int_count = obj_elements.count;
                        for (int i = 0; i < int_count; i++)
                        {
                            obj_field = obj_elements[i];
                            if (obj_field.count > 0)
                            {
                                int_countelements = obj_field.count;
                                for (int j = 0; j < int_countelements; j++)
                                {
                                    obj_field[j].setpreviousvalue();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public string value
        {
            get
            {
                string str_value = "";
                if (this.obj_element != null)
                {
                    str_value = this.obj_element.InnerText;
                }

                return str_value;
            }
            set
            {
                // Needs a bound element, unlike the getter. Assigning InnerText replaces all child
                // nodes, so on a repeating element it would drop its rows.
                this.obj_element.InnerText = value;
                this.setformstatus();
            }
        }
        //checks whether this is a repeating section
        public bool ismultiple
        {
            get 
            {
                // Looks only at direct children named row.
                if (obj_element.SelectNodes("row").Count > 0)
                    return true;
                else
                    return false;            
            }
        }

        /// <summary>
        /// Drops the cached collection without disposing it and builds a new one from the current
        /// XML.
        /// </summary>
        public void reloadchilds()
        {
            this.obj_elementitems = null;
            this.loadchilds();
        }

        /// <summary>
        /// Every child element becomes an entry keyed by position, not only row elements.
        /// </summary>
        private void loadchilds()
        {
            this.obj_elementitems = new elementitems();
            this.obj_elementitems.parent = this.fullid;
            this.obj_elementitems.xmlcollection = obj_element.SelectNodes("*");
            this.obj_elementitems.getelements();
        }

        public elementitems items
        {
            get
            {
                if (this.obj_elementitems == null)
                {
                    this.loadchilds();
                }
                return this.obj_elementitems;
            }
 
        }

        /// <summary>
        /// Clones the first row through an OuterXml round trip and appends the clone. It blanks the
        /// text of each of its direct children, sets id to the new row count and clears guid. With
        /// 2 existing rows the new row gets id "3". Without any row nothing is appended, and the
        /// returned fields has no node and no columns. The returned object is separate from items,
        /// which is rebuilt.
        /// </summary>
        public fields addrow()
        {
            XmlNode obj_importnode = null;
            XmlNodeList obj_xmlnodelist = null;
            XmlDocument obj_document = null;
            int int_rowcount = 0;

            obj_xmlnodelist = this.obj_element.SelectNodes("row");
            int_rowcount=obj_xmlnodelist.Count ;
            if (int_rowcount > 0)
            {
                obj_document = new XmlDocument();
                obj_document.LoadXml(obj_xmlnodelist.Item(0).OuterXml);
                XmlNode obj_node = obj_element.OwnerDocument.ImportNode(obj_document.DocumentElement, true);
                obj_importnode = obj_element.AppendChild(obj_node);
                obj_node = null;
                if(obj_importnode != null)
                {
                    
                    foreach(XmlNode obj_xmlnode in obj_importnode.SelectNodes("*"))
                    {
                        // Setting InnerText to "" also removes any elements nested inside the
                        // column.
                        obj_xmlnode.InnerText="";
                    }
                    int_rowcount = int_rowcount + 1;
                    this.setattribute(obj_importnode,"id",int_rowcount.ToString());
                    this.setattribute(obj_importnode, "guid", "");
                }
                obj_document=null;

                this.reloadchilds();

            }
            fields obj_result = new fields();
            obj_result.xmlinstance = obj_importnode;
            obj_result.parent = this.fullid ;
            obj_result.loadchilds();
            return obj_result;
        }

        private void setattribute(XmlNode obj_parent,string str_name, string str_value )
        {
            XmlElement obj_element;
            obj_element = (XmlElement)obj_parent;
            obj_element.SetAttribute(str_name, str_value);
        }
        /// <summary>
        /// With more than one row, the row at the index is removed. A single row at index 0 is
        /// blanked instead, which keeps the row that addrow needs as its template. An index past
        /// the end changes nothing. For example, 3 rows and index 1 remove the middle row, 1 row
        /// and index 0 blank it, and 1 row and index 2 do nothing. items is rebuilt in every case.
        /// </summary>
        public void deleterow( int int_rowindex )
        {
            XmlNodeList obj_xmlnodelist;
            int int_rowcount = 0;
            obj_xmlnodelist = this.obj_element.SelectNodes("row");
            int_rowcount = obj_xmlnodelist.Count;
            if (int_rowcount > int_rowindex && int_rowcount > 1) 
            {
                obj_xmlnodelist.Item(int_rowindex).ParentNode.RemoveChild( obj_xmlnodelist.Item(int_rowindex));                
            }
            else if (int_rowindex == 0 && int_rowcount == 1)
            {
                foreach(XmlNode obj_xmlnode in obj_xmlnodelist.Item(0).SelectNodes("*"))
                {
                    obj_xmlnode.InnerText="";
                }
            }
            obj_xmlnodelist = null;
            this.reloadchilds();
        }

        public void deleteallrows()
        {
            XmlNodeList obj_xmlnodelist;
            obj_xmlnodelist = this.obj_element.SelectNodes("row");
            // Runs from the last row down, removing each one except row 0, which is blanked. Any
            // existing rows therefore shrink to exactly one empty row; with no rows nothing
            // changes.
            for (int i = obj_xmlnodelist.Count - 1; i >= 0; i--)
            {
                if (i == 0)
                {
                    foreach (XmlNode obj_xmlnode in obj_xmlnodelist.Item(0).SelectNodes("*"))
                    {
                        obj_xmlnode.InnerText = "";
                    }
                }
                else
                { 
                    obj_xmlnodelist.Item(i).ParentNode.RemoveChild(obj_xmlnodelist.Item(i));
                }
            }
            obj_xmlnodelist = null;
            this.reloadchilds();        
        }


        /// <summary>
        /// Only clears the node reference and sets the flag; the cached elementitems is not
        /// disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    IsDisposed = true;
                    obj_element = null;
                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~field()
        {
            this.Dispose(false);
            obj_element = null;
        }
     }
}
