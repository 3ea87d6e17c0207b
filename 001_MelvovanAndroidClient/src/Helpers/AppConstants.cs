namespace Melvovan.AndroidClient.Helpers
{
    /// <summary>
    /// Intent extra keys shared by the self-service screens. Each value travels as a string: the
    /// objects as JSON, the transaction ID as its decimal text.
    /// </summary>
    public static class AppConstants
    {
        public const string EXTRA_KEY_SERVICE_INFO = "serviceInfo";
        public const string EXTRA_KEY_TARGET_EMPLOYEE_INFO = "targetEmployeeInfo";
        public const string EXTRA_KEY_TRANSACTION_ID = "transactionID";
        public const string EXTRA_KEY_SELF_SERVICE_REQUEST = "selfServiceRequest";
    }
}
