/*
 * Shared types for a charge flow: error codes; a sender interface that sends messages and adds or
 * drops handlers by message type; a listener told of failure, step success, success and a result
 * code; and lobby record states.
 */
using UnityEngine;
using NetComm;
using PokerBase;

namespace Utilities
{
    public enum ChinaUnicomChargeError
    {
        OK = 0,
        ERROR_CANNOT_SEND_SMS,
        ERROR_HTTP_NET_FAILED,
        ERROR_STEP2_RETURN_CODE,
        ERROR_REFRESH_TIME_OUT,
    }

    public delegate void FunHttpHandler(object msgRes);

    public interface IHttpSender
    {
        void send(int iMsgType, object oMsgContent);
        void addHandler(int iMsgType, FunHttpHandler handler);
        void dropHandler(int iMsgType, FunHttpHandler handler);
    }

    public interface IChinaUnicomChargeListener
    {
        void notifyChargeFailed(ChinaUnicomChargeError errorInfo, string errorString);
        bool notifyOrderStepSucceed(string phoneNum, string phoneContent, int iType);
        void notifyChargeSucceed(CHttpBaseMsg.GameRefreshUserDataRes msg);
        void notifyVarRes(int iResult);
    }

    public enum LOBBY_RECORD_STATE
    {
        STATE_FIELD0 = 0,         //API跳转
        STATE_FIELD1 = 1,         //components.login_is_new  是否新用户
        STATE_FIELD2 = 2,         //components.login_is_success 是否登陆成功
        STATE_FIELD3 = 3,         //components.query_version_success 查询版本号与重要文件成功
        STATE_FIELD4 = 4,         //components.update_res_finish 是否执行更新操作
        STATE_FIELD5 = 5,         //components.query_data_success 是否查询
        STATE_FIELD6 = 6,
        STATE_FIELD7 = 7,
        /// <summary>
        /// STATE_MAX is 8, one past STATE_FIELD7; the entries after it reuse 2 or lie beyond it, so
        /// a loop below STATE_MAX never reaches STATE_VALUE22.
        /// </summary>
        STATE_MAX,
        /// <summary>
        /// Shares the value 2 with STATE_FIELD2 and STATE_VALUE2, so ToString on 2 may return any
        /// of these names.
        /// </summary>
        STATE_ENTERROOM = STATE_FIELD2,   // entering a room is recorded under field 2 (BY_LbIsLandPanel)
        STATE_VALUE2 = 2,                 // progress values, recorded as numbers
        STATE_VALUE22 = 22,
    }
}
