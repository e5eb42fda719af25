namespace Fendetec.Global
{
    /// <summary>
    /// Return codes of the form data calls: 0 success, -1 an exception that was logged.
    /// </summary>
    public static class errorstate
    {
        public const int SUCCESS = 0;
        public const int SYSTEM_ERROR = -1;
    }
}
