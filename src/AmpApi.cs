/*
 * Holds the web API's endpoint URL templates, header names, form and JSON keys and purchase-status
 * values, plus two helpers. Each path property joins a shared host prefix to a relative template
 * and leaves its numbered placeholders for callers to fill. GetTimestamp and parseResponseCode
 * turn the unbiased clock and an HTTP status line into values for requests and responses.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Fentetix;

public static class AmpApi
{
    static readonly string apiPathPrefix = "https://api.studio.example";
    static readonly string _ampCodesPath = "/api/redemptions/?project={0}&player_guid={1}&code={2}";
    /// <summary>
    /// The placeholder order differs from the redemption path: version is {0} and project is {2},
    /// so arguments must follow each template's own order.
    /// </summary>
    static readonly string _versionCheckPath = "/api/version_check/?version={0}&player_guid={1}&project={2}&platform={3}";
    static readonly string _receiptValidatePath = "/api/iap_validation/";
    static readonly string _receiptStatusPath = "/api/purchase_status/?player_guid={0}&project={1}";

    public static string AmpCodePath
    {
        get { return apiPathPrefix + _ampCodesPath; }
        private set { }
    }

    public static string VersionCheckPath
    {
        get { return apiPathPrefix + _versionCheckPath; }
        private set { }
    }

    public static string ReceiptValidatePath
    {
        get { return apiPathPrefix + _receiptValidatePath; }
        private set { }
    }

    public static string ReceiptStatusPath
    {
        get { return apiPathPrefix + _receiptStatusPath; }
        private set { }
    }

    public const string PROJECT_NAME = "pickcrafter";
    public const string PLATFORM = "android";

    //response headers
    public const string HEADER_TIME = "X-FENTETIX-TIME";
    public const string HEADER_AUTH = "X-FENTETIX-AUTHENTICATION";
    public const string HEADER_ERROR = "X-FENTETIX-ERROR";

    //form keys
    public const string FORM_PROJ = "project";
    public const string FORM_PLATFORM = "platform";
    public const string FORM_VERSION = "version";
    public const string FORM_PLAYER = "player_guid";
    public const string FORM_PRODUCT = "product_id";
    public const string FORM_PACKAGE_NAME = "package_name";
    public const string FORM_PURCHASE = "purchase_id";

    //response json keys
    public const string AMP_CODE = "code";
    public const string AMP_ITEM = "item";
    public const string IAP_STATUS = "purchase_status";
    public const string IAP_PRODUCT_ID = "product_id";

    public const string IAP_STATUS_PENDING = "pending";
    public const string IAP_STATUS_FAILED = "failed";
    public const string IAP_STATUS_PASS = "pass_through";
    public const string IAP_STATUS_VERIFIED = "verified";   

    public static string GetTimestamp()
    {
        // Reads UnbiasedTime rather than the device clock, and returns the result of
        // Fentetix.Common.ToUnixTime as a string.
        return Fentetix.Common.ToUnixTime(UnbiasedTime.Instance.UtcNow()).ToString();
    }
    public static int parseResponseCode(string statusLine)
    {
        int res = 0;
        // Takes the first run of three consecutive digits, so "HTTP/1.1 404 Not Found" yields 404
        // because "1.1" has no such run. A line with no three-digit run leaves res at 0.
        var rx = new Regex(@"\d\d\d");
        var m = rx.Match(statusLine);
        if (m.Success)
        {
            int.TryParse(m.Value, out res);
        }
        return res;
    }
}
