/// <summary>
/// A message to send: its action id, its type (0 goes by HTTP, any other by the socket) and its
/// body.
/// </summary>
public class RequestMsgBase
{
    protected int m_actionId;
    protected int m_type;
    protected byte[] m_data;

    public RequestMsgBase(int actionId, int type, byte[] data)
    {
        m_actionId = actionId;
        m_type = type;
        m_data = data;
    }

    public int getActionId()
    {
        return m_actionId;
    }

    public int getType()
    {
        return m_type;
    }

    public byte[] getData()
    {
        return m_data;
    }
}
