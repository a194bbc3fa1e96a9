/*
 * Delegate types for message callbacks; NetDelegate receives a raw byte buffer, its length and a
 * socket dispatcher key.
 */
namespace Happy_BuYu.GlobalVO
{
    public delegate void InsideDelegate(object msgContent);

    //消息处理函数
    public delegate void MessageCallBack();
    public delegate void MessageCallBack2(int iNum);
    
    /// <summary>
    /// 网络消息处理使用的委托
    /// </summary>
    public delegate void NetDelegate(byte[] pMsg, int iLen, string strSocketDispatcherKey);
}
