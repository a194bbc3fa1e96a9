/*
 * Enum of web view kinds, plus an interface with callbacks for a web view starting and closing;
 * the close callback receives a parameter string.
 */
using UnityEngine;

public enum WebEffectType
{
    /// <summary>
    /// Values are implicit, from 0 to 8, so inserting a member shifts the number of every later
    /// one.
    /// </summary>
    WEB_VIEW_GAME_AD ,                                 // 游戏广告
    WEB_VIEW_GAME_AD_SCORE,                            // 广告积分
    WEB_VIEW_GAME_CHARGE,                              // 游戏充值
    WEB_VIEW_GAME_MALL,                                // 游戏个人中心
    WEB_VIEW_GAME_EVENTS,                              // 游戏活动
    WEB_VIEW_GAME_OPEN_RECORD,                         // 游戏开奖纪录
    WEB_VIEW_GAME_ONLINE_QUES,                         // 游戏在线咨询
    WEB_VIEW_CHARGE_FAILED,                            // 充值失败
    WEB_VIEW_GAME_BUY_LOG,                             // 购买记录
}
public interface IWebViewClose
{
    void HandleWebStart();
    /// <summary>
    ///  网页浏览器关闭事件回调处理
    /// </summary>
    /// <param name="content">参数字符串</param>
    void HandleWebClose(string content);
}
