namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Lobby web message types seen by BY_LbIslandMediator; the answer to the add-full-blood
    /// request comes back under the request's own type.
    /// </summary>
    public enum NET_MSG_TYPE
    {
        MSG_PROTO_ADD_FULL_BLOOD_RES = Common.DefCommon.HTTP_ADD_FULL_BLOOD_RES,
    }
}
