// Stand-in for the PlayFab SDK's error report and error codes.
namespace PlayFab
{
    public enum PlayFabErrorCode
    {
        InvalidParams,
        AccountNotFound,
        InvalidSessionTicket,
        LinkedIdentifierAlreadyClaimed,
        NotAuthenticated
    }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
        public string ErrorMessage;
        public int HttpCode;
        public string HttpStatus;
    }
}
