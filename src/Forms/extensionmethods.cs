namespace Fendetec.Forms
{
    public static class extensionmethods
    {
        /// <summary>
        /// data_status of a form data version: a checked-out version is locked, a checked-in one
        /// unlocked, and a published one is a (major) version.
        /// </summary>
        public enum datastatus
        {
            locked = formconstants.FORM_DATA_CHECKOUT,
            unlocked = formconstants.FORM_DATA_CHECKIN,
            versioned = formconstants.FORM_DATA_PUBLISH
        }
    }
}
