/*
 * Holds the numeric status codes and control-type names used by the screen classes, and turns a
 * status code into localized text. screenmenu's add, edit and script methods return these codes
 * for failed checks or missing rows instead of throwing. A caller can pass such a code to
 * getstatustext to get a message. loadlanguage must be called before getstatustext, because the
 * language object it reads is only assigned there. Codes 51 and 52 are the script_type values that
 * screenmenu reads back when it builds menu XML.
 */
using System;
using Fendetec.Util;

namespace Fendetec.Application.Screen
{
    /// <summary>
    /// The constants need no instance, but an instance owns a language object, so the class is
    /// disposable and should be disposed once getstatustext is no longer needed.
    /// </summary>
    public class screenconstants : IDisposable
    {
        /// <summary>
        /// Assigned only by loadlanguage and set back to null by Dispose(true); getstatustext
        /// dereferences it in every matching branch.
        /// </summary>
        private language obj_language;
        private bool IsDisposed = false;

        /// <summary>
        /// These two codes have no branch in getstatustext, so passing them yields the empty
        /// string.
        /// </summary>
        public const Int32 SCREEN_EXTPASTE = 1;
        public const Int32 SCREEN_EXTRACT = 2;

        /// <summary>
        /// Codes in the 200 range report screen validation and lookup outcomes; each entry in
        /// getstatustext pairs one of them with a language key.
        /// </summary>
        public const Int32 SCREEN_ALREDYEXISTS = 201;
        public const Int32 SCREEN_DISPLAYNAMEINVALID = 202;
        public const Int32 SCREEN_DESCINVALID = 203;
        public const Int32 SCREEN_NAME_INVALID = 204;
        public const Int32 SCREEN_SCREENID_INVALID = 205;
        public const Int32 SCREEN_NOTEXISTS = 206;
        public const Int32 SCREEN_EXECTYPEINVALID = 207;
        public const Int32 SCREEN_NAMETYPEINVALID = 208;
        public const Int32 SCREEN_EXECPARAMINVALID = 209;
        public const Int32 SCREEN_EXECVALUEINVALID = 210;
        public const Int32 SCREEN_LANGUAGEINVALID = 211;
        public const Int32 SCREEN_CODEINVALID = 212;
        public const Int32 SCREEN_PARAMETERNAMEINVALID = 213;
        public const Int32 SCREEN_DATATYPEINVALID = 214;
        public const Int32 SCREEN_CONTROLTYPEINVALID = 215;
        public const Int32 SCREEN_DEFAULTVALUEINVALID = 216;
        public const Int32 SCREEN_XPATHINVALID = 217;
        public const Int32 SCREEN_IDEXISTS = 218;

        /// <summary>
        /// Codes in the 300 range belong to screen menus: screenmenu.add and edit return 302 to 305
        /// from their duplicate and field checks, addscript returns 306 and 307, and the instance
        /// methods that first check ifexists return 301.
        /// </summary>
        public const Int32 SCREEN_MENU_NOTEXISTS = 301;
        public const Int32 SCREEN_MENU_ALREADYEXISTS = 302;
        public const Int32 SCREEN_MENU_NAMEINVALID = 303;
        public const Int32 SCREEN_MENU_OBJECTTYPEINVALID = 304;
        public const Int32 SCREEN_MENU_OBJECTIDINVALID = 305;
        public const Int32 SCREEN_MENU_LANGUAGEINVALID = 306;
        public const Int32 SCREEN_MENU_CODEINVALID = 307;
        public const Int32 SCREEN_MENU_SOURCEPARAMINVALID = 308;
        public const Int32 SCREEN_MENU_DESTPARAMINVALID = 309;
        public const Int32 SCREEN_MENU_ORDERIDINVALID = 310;
        public const Int32 SCREEN_MENU_ITEMLABELINVALID = 311;

        /// <summary>
        /// Parameter-level codes; getstatustext maps both of them to SCREENPARAMETER keys.
        /// </summary>
        public const Int32 SCREEN_PARAMETER_NOTEXISTS = 401;
        public const Int32 SCREEN_PARAMETER_ALREADYEXISTS = 402;

        public const String SCREEN_CTYPEDLKP = "doclook";
        public const String SCREEN_CTYPEIMAGE = "img";
        public const String SCREEN_CTYPELABEL = "label";
        public const String SCREEN_CTYPETXTFLD = "textfield";
        public const String SCREEN_CTYPECKBOX = "checkbox";
        public const String SCREEN_CTYPEHFLD = "hidden";
        public const String SCREEN_CTYPEULKP = "userlookup";
        public const String SCREEN_CTYPETLKP = "textlookup";
        public const String SCREEN_CTYPETEXT = "text";
        public const String SCREEN_CTYPETAREA = "textarea";

        /// <summary>
        /// Used as script_type values: screenmenu.getscript reads type 51 into the set element and
        /// getopencmd reads type 52 into the open element of the menu XML.
        /// </summary>
        public const Int32 SCREEN_MENU_ISCUSTOM  = 51;
        public const Int32 SCREEN_MENU_OPENCOMMAND = 52;

        public screenconstants()
        {
        }

        /// <summary>
        /// Builds the resource folder by appending screen\language\ to the install directory, so
        /// D:\inst gives D:\inst\screen\language\; a trailing backslash on str_installdir produces
        /// a doubled separator.
        /// </summary>
        public void loadlanguage(String str_culture,String str_installdir)
        {
            obj_language = new language("screen_lang", str_installdir + "\\screen\\language\\", str_culture);
        }

        /// <summary>
        /// Compares the code against each constant in turn and reads the matching key from
        /// obj_language; for example 302 looks up SCREENMENU_LANG_ALREADYEXISTS. Codes with no
        /// branch, such as 0, 1 or 2, skip every lookup and return the initial empty string without
        /// touching obj_language.
        /// </summary>
        public String getstatustext(int int_status)
        {
            String retvar="";

            if (int_status == SCREEN_ALREDYEXISTS)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_NAMEEXISTS");
            }
            else if(int_status == SCREEN_DISPLAYNAMEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_DISPNAMEINVALID");
            }
            else if (int_status == SCREEN_NAME_INVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_NAMEINVALID");
            }
            else if(int_status == SCREEN_DESCINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_DESCRIPTIONINVALID");
            }
            else if(int_status == SCREEN_SCREENID_INVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_SCREENIDINVALID");
            }
            else if(int_status == SCREEN_NOTEXISTS)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_NOTEXITS");
            }
            else if(int_status == SCREEN_EXECTYPEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_EXECTYPEINVALID");
            }
            else if (int_status == SCREEN_NAMETYPEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_NAMETYPEINVALID");
            }
            else if (int_status == SCREEN_EXECPARAMINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_EXECPARAMINVALID");
            }
            else if (int_status == SCREEN_EXECVALUEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_EXECVALUEINVALID");
            }
            else if (int_status == SCREEN_LANGUAGEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_LANGUAGEINVALID");
            }
            else if (int_status == SCREEN_CODEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_CODEINVALID");
            }
            else if(int_status == SCREEN_PARAMETERNAMEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_PARAMNAMEINVALID");
            }
            else if(int_status == SCREEN_DATATYPEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_DATATYPEINVALID");
            }
            else if(int_status == SCREEN_CONTROLTYPEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_CONTROLTYPEINVALID");
            }
            else if(int_status == SCREEN_DEFAULTVALUEINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_DEFAULTVALUEINVALID");
            }
            else if (int_status == SCREEN_XPATHINVALID)
            {
                retvar = obj_language.getvalue("SCREEN_LANG_XPATHINVALID");
            }
            else if(int_status == SCREEN_MENU_NOTEXISTS)
            {
                retvar = obj_language.getvalue("SCREENMENU_LANG_NOTEXISTS");
            }
            else if(int_status == SCREEN_MENU_ALREADYEXISTS)
            {
                retvar = obj_language.getvalue("SCREENMENU_LANG_ALREADYEXISTS");
            }
            else if (int_status == SCREEN_MENU_NAMEINVALID)
            {
                retvar = obj_language.getvalue("SCREENMENU_LANG_NAMEINVALID");
            }
            else if (int_status == SCREEN_MENU_OBJECTTYPEINVALID)
            {
                retvar = obj_language.getvalue("SCREENMENU_LANG_OBJTYPEINVALID");
            }
            else if (int_status == SCREEN_MENU_OBJECTIDINVALID)
            {
                retvar = obj_language.getvalue("SCREENMENU_LANG_OBJIDINVALID");
            }
            else if(int_status == SCREEN_MENU_LANGUAGEINVALID)
            {
                retvar = obj_language.getvalue("SCREENMENU_LANG_LANGUAGEINVALID");
            }
            else if(int_status == SCREEN_MENU_CODEINVALID)
            {
                retvar = obj_language.getvalue("SCREENMENU_LANG_CODEINVALID");
            }
            else if(int_status == SCREEN_PARAMETER_NOTEXISTS)
            {
                retvar = obj_language.getvalue("SCREENPARAMETER_LANG_NOTEXISTS");
            }
            else if(int_status == SCREEN_PARAMETER_ALREADYEXISTS)
            {
                retvar = obj_language.getvalue("SCREENPARAMETER_LANG_ALREADYEXISTS");
            }

            return retvar;
        }
        /// <summary>
        /// With disposedStatus true, disposes the language object if one was loaded and marks the
        /// instance disposed, so a second call does nothing. The finalizer passes false, which
        /// skips all of this and leaves IsDisposed false.
        /// </summary>
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    if(obj_language != null)
                    {
                        obj_language.Dispose();
                    }

                    obj_language = null;
                    IsDisposed = true;
                }
            }
        }
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from later running Dispose(false) for an object that has already
            // been disposed explicitly.
            GC.SuppressFinalize(this);
        }
        ~screenconstants()
        {
            Dispose(false);
        }
    }




}
