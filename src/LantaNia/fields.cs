/*
 * Holds the columns of one row or instance node. Each child element is wrapped in a field stored
 * under its element name, and the parent id is passed on so each field can build its fullid. Set
 * xmlinstance and parent, then call loadchilds or read elements before indexing. The attribute
 * helpers act on the wrapped node itself.
 */
using System;
using System.Collections;
using System.Xml;
namespace LantaNia
{
	public class fields : DictionaryBase, IDisposable
	{
        private XmlNode obj_parent;
        private string str_parent;
        private Boolean IsDisposed;
        /// <summary>
        /// Set only when at least one child is added, so elements reloads on every read for a node
        /// without children.
        /// </summary>
        private Boolean bool_loaded;

		public fields()
		{
		}
        internal string parent
        {
            set { str_parent = value; }
        }

        internal XmlNode xmlinstance
        {
            set { obj_parent = value; }
        }

        /// <summary>
        /// The element name is the key. A duplicate name makes Dictionary.Add throw
        /// ArgumentException, so a node with two same-named children cannot be loaded.
        /// </summary>
        public void Add(string str_id, XmlNode obj_element)
        {
            field obj_field = new field();
            obj_field.parent = str_parent;
            obj_field.xmlelement = obj_element;
            Dictionary.Add(str_id, obj_field);
        }
        public bool Contains(string key)
        {
            return Dictionary.Contains(key);
        }
        public int count
        {
            get { return Dictionary.Count; }
        }

        /// <summary>
        /// Throws an Exception for a missing key; the inner throw is caught and rethrown with the
        /// same message.
        /// </summary>
        public field this[string key]
        {
            get
            {
                try
                {
                    if (Dictionary.Contains(key))
                    {
                        return (field)Dictionary[key];
                    }
                    else
                    {
                        throw new Exception("Unable to retereive field with key:" + key);
                    }
                }
                catch (Exception)
                {
                    throw new Exception("Unable to retereive field with key:" + key);
                }
            }
        }
        /// <summary>
        /// Position within a copy of the Hashtable keys, whose order is not guaranteed to follow
        /// document order. An out-of-range index throws an Exception.
        /// </summary>
        public field this[int index]
        {
            get
            {
                try
                {
                    string[] str_keys = new string[Dictionary.Count];
                    Dictionary.Keys.CopyTo(str_keys, 0);
                    string str_key = str_keys[index];
                    return (field)Dictionary[str_key];
                }
                catch (Exception)
                {
                    throw new Exception("Unable to retereive field in index:" + index);

                }
            }
        }
        public void Remove(string str_id)
        {
            Dictionary.Remove(str_id);
        }

        public fields elements
        {
            get
            {
                if (!bool_loaded)
                {
                    this.loadchilds();
                }
                return this;
            }
        }

        /// <summary>
        /// Does nothing without a node. Calling it again on a node that already has loaded children
        /// throws on the duplicate keys.
        /// </summary>
        internal void loadchilds()
        {
            if (obj_parent != null)
            {
                foreach (XmlNode obj_child in obj_parent.SelectNodes("*"))
                {
                    this.Add(obj_child.Name, obj_child);
                    bool_loaded = true;
                }
            }
        }
        
        /// <summary>
        /// The wrapped node must be an XmlElement; otherwise the cast throws.
        /// </summary>
        public void getattribute(string str_name, out string str_value)
        {
            XmlElement obj_col = (XmlElement)obj_parent;
            str_value = obj_col.GetAttribute(str_name);
            obj_col = null;
        }

        public void setattribute(string str_name, string str_value)
        {
            XmlElement obj_col = (XmlElement)obj_parent;
            obj_col.SetAttribute(str_name, str_value);
        }

        public void removeattribute(string str_name)
        {
            XmlElement obj_col = (XmlElement)obj_parent;
            obj_col.RemoveAttribute(str_name);
        }

        /// <summary>
        /// Copies the keys first because entries are removed while looping, then clears whatever
        /// remains.
        /// </summary>
        private void disposechilds()
        {
            string[] arr_keys;
            string str_key;
            field obj_field;
            if (Dictionary.Count > 0)
            {
                arr_keys = new string[Dictionary.Count];
                Dictionary.Keys.CopyTo(arr_keys, 0);
                for (int j = Dictionary.Count - 1; j >= 0; j--)
                {
                    str_key = arr_keys[j];
                    obj_field = this[str_key];
                    if (obj_field!=null)
                       obj_field.Dispose();
                    obj_field = null;
                    Dictionary.Remove(Dictionary[str_key]);
                }
            }
            Dictionary.Clear();
        }

        protected virtual void Dispose(bool disposedStatus)
        {
            if (!this.IsDisposed)
            {
                if (disposedStatus)
                {
                    disposechilds();
                    obj_parent = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~fields()
        {
            this.Dispose(false);
            obj_parent = null;
        }

    }
}
