using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using System;

/// <summary>
/// 通用的一些方法扩展
/// </summary>
public static class ExtensionUtil
{
    /// <summary>
    /// 去掉表情
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string RemoveEmoji(this string str)
    {
        // At most 10 passes. Each pass removes [RRGGBB] colour tags and [-] reset tags; removing
        // one can join the pieces of another tag, so it repeats while a '[' still comes before a
        // ']'.
        int startFlag = -1;
        int endFlag = -1;
        int index = 0;
        bool isRun=false;
        do
        {
            index++;
            // Only exact six-hex-digit or "-" contents are removed; "[abc]" survives every pass.
            str = Regex.Replace(str, @"\[(([A-Fa-f0-9]{6})|([-]))\]", string.Empty);
            startFlag = str.IndexOf("[");
            endFlag = str.IndexOf("]");
            if (startFlag == -1 || endFlag == -1 || startFlag > endFlag)
            {
                isRun = false;
            }
            else 
            {
                isRun = true;
            }
        } while (isRun&&index<10);
        return str;
    }

    /// <summary>
    /// 转换成成整数
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int ToInt(this string str)
    {
        try
        {
            return int.Parse(str);
        }
        catch (Exception e)
        {
            return 0;
        }
    }

    /// <summary>
    /// 数组转换成List
    /// </summary>
    /// <param name="ts"></param>
    /// <returns></returns>
    public static List<int> ToList(this int[] ts)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < ts.Length; i++)
        {
            list.Add(ts[i]);
        }
        return list;
    }
    /// <summary>
    /// 获取某个数在数组中的第一个索引，如果不存在直接返回-1
    /// </summary>
    /// <param name="ts"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    public static int IndexOf(this int[] ts, int item)
    {
        int index = -1;
        for (int i = 0; i < ts.Length; i++)
        {
            if (ts[i] == item)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// 设置坐标X
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="x"></param>
    public static void SetPositionX(this Transform tran, float x)
    {
        // Transform.position returns a copy of the vector, so the whole vector is built and
        // assigned again.
        tran.position = new Vector3(x, tran.position.y, tran.position.z);
    }
    /// <summary>
    /// 设置坐标Y
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="y"></param>
    public static void SetPositionY(this Transform tran, float y)
    {
        tran.position = new Vector3(tran.position.x, y, tran.position.z);
    }
    /// <summary>
    /// 设置坐标Z
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="z"></param>
    public static void SetPositionZ(this Transform tran, float z)
    {
        tran.position = new Vector3(tran.position.x, tran.position.y, z);
    }

    /// <summary>
    /// 设置坐标X
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="x"></param>
    public static void SetLocalPositionX(this Transform tran, float x)
    {
        tran.localPosition = new Vector3(x, tran.localPosition.y, tran.localPosition.z);
    }
    /// <summary>
    /// 设置坐标Y
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="y"></param>
    public static void SetLocalPositionY(this Transform tran, float y)
    {
        tran.localPosition = new Vector3(tran.localPosition.x, y, tran.localPosition.z);
    }
    /// <summary>
    /// 设置坐标Z
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="z"></param>
    public static void SetLocalPositionZ(this Transform tran, float z)
    {
        tran.localPosition = new Vector3(tran.localPosition.x, tran.localPosition.y, z);
    }
}
