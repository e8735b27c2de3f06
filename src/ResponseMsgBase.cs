/// <summary>
/// A received message: the action id it arrived under and its body.
/// </summary>
public class ResponseMsgBase
{
    protected int m_actionId;
    protected object m_data;

    public int getActionId()
    {
        return m_actionId;
    }

    public void setActionId(int actionId)
    {
        m_actionId = actionId;
    }

    public void setData(object data)
    {
        m_data = data;
    }
}
