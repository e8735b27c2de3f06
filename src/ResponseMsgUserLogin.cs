/// <summary>
/// The reply to a user login (action 1001).
/// </summary>
public class ResponseMsgUserLogin : ResponseMsgBase
{
}
