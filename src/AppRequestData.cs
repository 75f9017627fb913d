/*
 * Holds one app request's id, time, sender, recipient and message as strings from the constructor.
 * SetParseAppRequest attaches the matching Parse object and copies its "type" field into
 * requestType, which stays null until then.
 */
using Parse;

public class AppRequestData
{
    public string id;
    public string createdTime;
    public string fromName;
    public string fromId;
    public string message;
    public string toName;
    public string toId;
    public string requestType;
    public ParseObject appRequestParse;

    public AppRequestData(string _id, string _createdTime, string _fromName, string _fromId, string _message, string _toName, string _toId)
    {
        id = _id;
        createdTime = _createdTime;
        fromName = _fromName;
        fromId = _fromId;
        message = _message;
        toName = _toName;
        toId = _toId;
    }

    public void SetParseAppRequest(ParseObject _appRequest)
    {
        appRequestParse = _appRequest;
        requestType = _appRequest["type"].ToString();
    }
}
