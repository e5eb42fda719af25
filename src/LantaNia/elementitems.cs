/*
 * Collection of the rows of a repeating element. Each child XML node becomes a fields object
 * stored under its zero-based position as a string key ("0", "1", ...), so the integer indexer is
 * a lookup by that key and not by dictionary order. The owner sets parent and xmlcollection and
 * then calls getelements. Dispose disposes every stored fields object and clears the dictionary.
 */
using System;
using System.Collections;
using System.Xml;
namespace LantaNia
{
	public class elementitems : DictionaryBase, IDisposable
	{
        private XmlNodeList obj_instancecol;
        private string str_parent;
        private Boolean IsDisposed;

        /// <summary>
        /// Next key to assign. Keys are not renumbered after Remove, so the integer indexer returns
        /// null for a removed position.
        /// </summary>
        private int int_index = 0;

		public elementitems()
		{
		}

        internal string parent
        {
            set { str_parent = value; }
        }
        public bool Contains(string key)
        {
            return Dictionary.Contains(key);
        }
        
        /// <summary>
        /// Throws an Exception for a missing key; the inner throw is caught and rethrown with the
        /// same message.
        /// </summary>
        public fields this[string key]
        {
            get
            {
                try
                {
                    if (Dictionary.Contains(key))
                    {
                        return (fields)Dictionary[key];
                    }
                    else
                    {
                        throw new Exception("Unable to retereive element with key:" + key);
                    }
                }
                catch (Exception)
                {
                    throw new Exception("Unable to retereive element with key:" + key);
                }
            }
        }
        
        
        /// <summary>
        /// The index becomes a string key; the underlying Hashtable returns null for a missing key,
        /// so this returns null instead of throwing.
        /// </summary>
        public fields this[int index]
        {
            get
            {
                try
                {
                    return (fields)Dictionary[index.ToString()];
                }
                catch (Exception)
                {
                    throw new Exception("Unable to retereive elementitems in index:" + index);

                }
            }
        }
        public void Remove(string str_id)
        {
            Dictionary.Remove(str_id);
        }
        public int count
        {
            get { return Dictionary.Count; }
        }
        /// <summary>
        /// The new fields object is bound to the node, given the parent id and loaded with its
        /// columns at once, then stored under the next position key.
        /// </summary>
        public void Add(XmlNode obj_instance)
        {
            fields obj_field = new fields();
            obj_field.xmlinstance = obj_instance;
            obj_field.parent = str_parent;
            obj_field.loadchilds();
            Dictionary.Add(int_index.ToString(), obj_field);
            int_index = int_index + 1;
        }
        internal XmlNodeList xmlcollection
        {
            set { obj_instancecol = value; }
        }
        /// <summary>
        /// xmlcollection must be set first. A second call appends the same nodes again under new
        /// keys.
        /// </summary>
        internal void getelements()
        {
            if (obj_instancecol.Count > 0)
            {
                foreach (XmlNode obj_instance in obj_instancecol)
                {
                    Add(obj_instance);
                }
            }
        }

        /// <summary>
        /// Works on a copy of the keys because entries are removed while looping; Clear then
        /// empties whatever remains.
        /// </summary>
        private void disposechilds()
        {
            string[] arr_keys;
            string str_key;
            fields obj_field;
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
                    obj_instancecol = null;

                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~elementitems()
        {
            this.Dispose(false);
        }
    }
}
