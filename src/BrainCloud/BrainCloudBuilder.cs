/*
 * Declares the callback signatures for server success and failure, logging, network errors, events
 * and file uploads; the success and failure callbacks also carry back the caller's cbObject.
 */
namespace BrainCloud {
    public delegate void SuccessCallback(string response, object cbObject);
    public delegate void FailureCallback(int status, int reasonCode, string jsonError, object cbObject);
    public delegate void LogCallback(string log);
    public delegate void NetworkErrorCallback();

    public delegate void EventCallback(string jsonResponse);
    public delegate void FileUploadSuccessCallback(string fileUploadId, string jsonResponse);
    public delegate void FileUploadFailedCallback(string fileUploadId, int statusCode, int reasonCode, string jsonResponse);
}
