/*
 * Holds the fish entry scripts in one static dictionary keyed by script ID. Each entry is a list
 * of frames saying which fish (big or small, and its type) appears at which frame, on which track
 * and at what offset. The map is filled from a FishScriptData asset through Decompression, either
 * through SetFishScriptData or lazily by LoadAllScriptData, and read by the ID lookups until
 * ClearAllScriptData empties it. Two parsers build the same dictionary shape from raw sources: one
 * reads a single XOR-scrambled text file with bracketed headers and parenthesised frames, the
 * other reads a folder of .dat files named by script ID.
 */
using System.Collections.Generic;
using System.IO;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Common;
using UnityEngine;
using PokerCommon.Util;
using PokerUtil;
using Happy_BuYu.Common.Utl;

namespace Happy_BuYu.Game
{
    public class FishScriptUtil
    {
        private const string SCRIPT_DATA_PATH = "Game/speUse/script";

        //鱼出场数据
        static Dictionary<int, List<ScriptFrameDef>> m_mapVcScriptFrame = new Dictionary<int, List<ScriptFrameDef>>();
        /// <summary>
        /// 接收输入的脚本压缩数据，解密生成输出数据
        /// </summary>
        /// <param name="scriptData"></param>
        public static void SetFishScriptData( ref FishScriptData scriptData )
        {
            // The asset decodes straight into the shared static map passed by ref, so every lookup
            // in this class sees the result once this returns.
            scriptData.Decompression( ref m_mapVcScriptFrame );
        }
        /// <summary>
        /// 数据合法性验证
        /// </summary>
        public static void DataCheck()
        {
            // Sums frame fields over every script into one long and logs it, so loaded data can be
            // compared in the log. x and y are cast to long, so 2.75 adds 2 and -1.5 adds -1.
            long sum = 0;
            foreach( var item in m_mapVcScriptFrame )
            {
                foreach( var frame in item.Value )
                {
                    sum += frame.iActFrameIndex;
                    sum += frame.iFishType;
                    sum += frame.iTrackID;
                    sum += (long)frame.iX;
                    sum += (long)frame.iY;
                }
            }

            Debug.Log( "Data check4 size:" + m_mapVcScriptFrame.Count + " sum:" + sum );
        }
        /// <summary>
        /// 确认鱼出场脚本数据已经载入
        /// 正常情况这个方法不应该被调用，所有脚本数据应该在进入游戏状态时就载入
        /// </summary>
        public static void LoadAllScriptData()
        {
            // Any non-empty map counts as loaded, so reloading needs ClearAllScriptData first.
            if( m_mapVcScriptFrame.Count > 0 )
                return;

            //公共加载资源
            UnityEngine.Object asset = AssetUtil.GetAsset( (int)BY_Game2DLoadResourceType.GL_LOAD_TYPE_COMMON, SCRIPT_DATA_PATH );
            var scriptData = asset as FishScriptData;
            SetFishScriptData( ref scriptData );
        }
        /// <summary>
        /// 清除脚本数据
        /// </summary>
        public static void ClearAllScriptData()
        {
            m_mapVcScriptFrame.Clear();
        }
        /// <summary>
        /// 检查是否已经载入数据
        /// </summary>
        /// <returns></returns>
        public static bool IsAlreadyLoaded()
        {
            if( m_mapVcScriptFrame.Count > 0 )
                return true;
            else
                return false;
        }
        /// <summary>
        /// 检查脚本库中是否有某id的脚本
        /// </summary>
        /// <param name="iScriptID"></param>
        /// <returns></returns>
        public static bool WhetherHaveScript( int iScriptID )
        {
            return m_mapVcScriptFrame.ContainsKey( iScriptID );
        }
        /// <summary>
        /// 根据脚本ID获取脚本信息
        /// </summary>
        /// <param name="iScriptID"></param>
        /// <returns></returns>
        public static List<ScriptFrameDef> GetScriptInfoByID( int iScriptID )
        {
            if( m_mapVcScriptFrame.ContainsKey( iScriptID ) )
            {
                // Returns the stored list itself, so a caller that changes it changes the shared
                // script. An unknown ID gives null.
                return m_mapVcScriptFrame[iScriptID];
            }
            return null;
        }
        /// <summary>
        /// 查看脚本是大鱼脚本或者小鱼脚本，还是混合脚本
        /// </summary>
        /// <param name="iScriptID"></param>
        /// <returns></returns>
        public static byte GetScriptIdContainsFishType( int iScriptID )
        {
            bool bHaveBigFish = false;
            bool bHaveSmallFish = false;

            List<ScriptFrameDef> vcScriptFrame = null;
            // A missing ID leaves both flags false, so it is reported as 0, the same as an
            // all-small script.
            if( m_mapVcScriptFrame.TryGetValue( iScriptID, out vcScriptFrame ) && vcScriptFrame != null )
            {
                for( int i = 0; i < vcScriptFrame.Count; i++ )
                {
                    if( vcScriptFrame[i].bBigFish )
                        bHaveBigFish = true;
                    else
                        bHaveSmallFish = true;

                    // Stops scanning once both kinds are seen. For example, frames big then small
                    // stop at the second frame.
                    if( bHaveBigFish && bHaveSmallFish )
                        break;
                }
            }

            // 0 means only small fish or no script, 1 only big fish, and 2 both kinds.
            byte bScriptKind = 0;
            if( bHaveBigFish && bHaveSmallFish )
                bScriptKind = 2;
            else
            if( bHaveBigFish )
                bScriptKind = 1;

            return bScriptKind;
        }
        /// <summary>
        /// 读取鱼出场脚本加载到dictionary中
        /// </summary>
        /// <param name="theSrcPath"></param>
        /// <param name="dicData"></param>
        public static void ParseFishScriptFile( string theSrcPath, Dictionary<int, List<ScriptFrameDef>> dicData )
        {
            byte[] buf = BY_GlobalMethod.GetFileContentNoResource( theSrcPath );
            // Null content logs and returns without touching dicData. An empty buffer skips
            // parsing but still reaches the logging loop at the end.
            if( buf == null )
            {
                Debug.LogError( "读取脚本失败，请退出" );
                return;
            }

            //处理解密
            if( buf.Length > 0 )
            {
                long iDataLen = buf.Length;
                // textBuf is the same array as buf, so decoding happens in place.
                byte[] textBuf = buf;
                int iTableIndex = 0;
                for( int i = 0; i < iDataLen; i++ )
                {
                    textBuf[i] ^= BY_AesOperation.gXorTable[iTableIndex % 256];

                    // The key index restarts at 0 after every decoded byte equal to 64 ('@'). So
                    // each '@'-ended run is XORed from the start of gXorTable, wrapping every 256
                    // bytes.
                    if( textBuf[i] == 64 )
                        iTableIndex = 0;
                    else
                        iTableIndex++;
                }

                //先处理，当一组脚本索引ID一致时，同一组中不同FrameIndex的脚本保存在一起
                ScriptInfoDef info = new ScriptInfoDef();
                // Header text is copied into a 20-byte buffer and frame text into a 30-byte one.
                // Array.Clear zeroes the unused bytes first, and a longer field makes Array.Copy
                // throw.
                byte[] temp = new byte[20];
                string sScript = null;
                byte[] temp1 = new byte[30];
                string sScript1 = null;
                int iReadScriptID = 0;

                bool bParseFirstScriptInfo = true;
                for( int i = 0; i < iDataLen; i++ )
                {
                    //变量
                    if( textBuf[i] == '[' )
                    {
                        // A '[' at byte 0 is the first header and stores nothing. Every later '['
                        // first checks and stores the group built since the previous header. If
                        // the first '[' is not at byte 0, that check sees ID 0 and parsing stops.
                        if( i > 0 )
                            bParseFirstScriptInfo = false;

                        if( false == bParseFirstScriptInfo )
                        {
                            // A group with ID 0 or less, or with no frames, ends the whole parse.
                            // Groups already added to dicData stay there.
                            if( iReadScriptID <= 0 || info.vcScriptFrame.Count < 1 )
                            {
                                textBuf = null;
                                return;
                            }
                        }
                        if( false == bParseFirstScriptInfo )
                        {
                            // Add throws on a repeated script ID, whether it repeats within the
                            // file or was already in dicData.
                            dicData.Add( iReadScriptID, info.vcScriptFrame );
                            info = new ScriptInfoDef();
                        }
                        iReadScriptID = 0;

                        int iInnerScamIndex = i;
                        for( iInnerScamIndex = i + 1; iInnerScamIndex < iDataLen; iInnerScamIndex++ )
                        {
                            if( textBuf[iInnerScamIndex] == ']' )
                            {
                                System.Array.Clear( temp, 0, temp.Length );
                                System.Array.Copy( textBuf, i + 1, temp, 0, iInnerScamIndex - i - 1 );
                                sScript = System.Text.Encoding.Default.GetString( temp );

                                int iTempIndex = 0;
                                // Header text is 'ID,type'. For example, [12,0] gives script 12
                                // with iScriptType 0.
                                string[] strData = sScript.Split( ',' );
                                if( strData[iTempIndex] != null )
                                {
                                    iReadScriptID = int.Parse( strData[iTempIndex] );
                                    iTempIndex++;
                                }

                                if( strData[iTempIndex] != null )
                                {
                                    info.iScriptType = int.Parse( strData[iTempIndex] );
                                    iTempIndex++;
                                }

                                break;
                            }
                        }
                        // Jumps to the closing bracket, and the loop's i++ resumes after it. With
                        // no ']' the index reaches the end and parsing stops.
                        i = iInnerScamIndex;
                    }
                    //帧数据
                    else if( textBuf[i] == '(' )
                    {
                        bool bFlag = false;

                        int iInnerScamIndex = i;
                        for( iInnerScamIndex = i + 1; iInnerScamIndex < iDataLen; iInnerScamIndex++ )
                        {
                            if( textBuf[iInnerScamIndex] == ')' )
                            {
                                System.Array.Clear( temp1, 0, temp1.Length );
                                System.Array.Copy( textBuf, i + 1, temp1, 0, iInnerScamIndex - i - 1 );
                                sScript1 = System.Text.Encoding.Default.GetString( temp1 );

                                ScriptFrameDef frameinfo = new ScriptFrameDef();
                                // Frame text is 'big,fishType,actFrame,trackID,x,y'. For example,
                                // (1,5,40,3,250,-100) is a big fish of type 5 at frame 40 on track
                                // 3, with x 2.5 and y -1.0.
                                string[] strData1 = sScript1.Split( ',' );
                                int iTempIndex = 0;
                                if( strData1[iTempIndex] != null )
                                {
                                    // Any nonzero integer counts as a big fish.
                                    frameinfo.bBigFish = System.Convert.ToBoolean( int.Parse( strData1[iTempIndex] ) );
                                    iTempIndex++;
                                }

                                if( strData1[iTempIndex] != null )
                                {
                                    frameinfo.iFishType = ushort.Parse( strData1[iTempIndex] );
                                    iTempIndex++;
                                }

                                if( strData1[iTempIndex] != null )
                                {
                                    frameinfo.iActFrameIndex = ushort.Parse( strData1[iTempIndex] );
                                    iTempIndex++;
                                }

                                if( strData1[iTempIndex] != null )
                                {
                                    frameinfo.iTrackID = ushort.Parse( strData1[iTempIndex] );
                                    iTempIndex++;
                                }

                                if( strData1[iTempIndex] != null )
                                {
                                    // Coordinates are stored as hundredths in a signed 16-bit
                                    // field, so the range is -327.68 to 327.67.
                                    frameinfo.iX = short.Parse( strData1[iTempIndex] ) * 0.01f;
                                    iTempIndex++;
                                }
                                if( strData1[iTempIndex] != null )
                                {
                                    frameinfo.iY = short.Parse( strData1[iTempIndex] ) * 0.01f;
                                    iTempIndex++;

                                    // An '@' right after ')' makes the outer loop skip it; when
                                    // ')' is the last byte of the buffer there is nothing to skip.
                                    sbyte cPrVal = iInnerScamIndex + 1 < iDataLen ? System.Convert.ToSByte( textBuf[iInnerScamIndex + 1] ) : (sbyte)0;
                                    if( cPrVal == '@' )
                                    {
                                        bFlag = true;
                                    }
                                }

                                info.vcScriptFrame.Add( frameinfo );
                                break;
                            }
                        }

                        // Moves to the ')' and, when '@' follows, one byte further, so the loop's
                        // i++ lands past the separator.
                        i = iInnerScamIndex;
                        if( bFlag )
                            i++;
                    }
                }

                // The last group has no later '[' to store it, so it is added here. If it is
                // invalid it is simply dropped instead of ending the parse.
                if( iReadScriptID > 0 && info.vcScriptFrame.Count > 0 )
                {
                    dicData.Add( iReadScriptID, info.vcScriptFrame );
                    info = new ScriptInfoDef();
                }

                textBuf = null;
            }

            //打印输出
            foreach( var item in dicData.Values )
            {
                // Every frame in dicData is logged, including entries that were in the dictionary
                // before this call.
                for( int i = 0; i < item.Count; ++i )
                {
                    Debug.LogError( item[i].bBigFish + "," + item[i].iActFrameIndex + "," + item[i].iTrackID + "," + item[i].iFishType + "," + item[i].iX + "," + item[i].iY );
                }
            }
        }
        /// <summary>
        /// 读取鱼出场脚本
        /// </summary>
        /// <param name="theSrcPath"></param>
        /// <param name="dicData"></param>
        public static void ParseFishScriptFile_dat( string theSrcPath, Dictionary<int, List<ScriptFrameDef>> dicData )
        {
            // Directory.GetFiles lists only the top level of theSrcPath, so scripts in subfolders
            // are not read.
            string[] files = Directory.GetFiles( theSrcPath );
            if( files.Length == 0 )
            {
                Debug.LogError( "鱼出场脚本数据为空1!" );
                return;
            }

            for( int i = 0; i < files.Length; ++i )
            {
                // The last four characters must be exactly '.dat', compared case-sensitively, so
                // '.DAT' files are skipped.
                string postfix = files[i].Substring( files[i].Length - 4, 4 );
                if( postfix != ".dat" )
                    continue;

                byte[] buf = BY_GlobalMethod.GetFileContentNoResource( files[i] );
                // An empty file stops the whole folder scan, and later files stay unread.
                if( buf.Length == 0 )
                {
                    Debug.LogError( "鱼出场脚本数据为空2!" );
                    return;
                }

                //解析文件名，获取脚本ID
                int iScriptID = -1;
                // Both '/' and '\' are treated as separators, so only the file name remains in the
                // last segment.
                string[] strID = files[i].Split( '/', '\\' );
                // The first path segment containing '.dat' must parse as an integer once '.dat' is
                // removed. For example, '1203.dat' gives ID 1203; other names make int.Parse
                // throw.
                for( int m = 0; m < strID.Length; ++m )
                {
                    if( strID[m].Contains( ".dat" ) )
                    {
                        strID[m] = strID[m].Replace( ".dat", string.Empty );
                        iScriptID = int.Parse( strID[m] );
                        break;
                    }
                }

                if( iScriptID == -1 )
                {
                    Debug.LogError( "没有解析到脚本ID" );
                    return;
                }

                ScriptInfoDef info = new ScriptInfoDef();
                info.iScriptID = iScriptID;

                //解析脚本数据
                string sScript = System.Text.Encoding.Default.GetString( buf );
                using( StringReader sr = new StringReader( sScript ) )
                {
                    string stemp = null;
                    stemp = sr.ReadLine();
                    // The first line holds the script type as a bare integer.
                    info.iScriptType = int.Parse( stemp );
                    while( ( stemp = sr.ReadLine() ) != null ) //为null时读取结束
                    {
                        // Lines without both parentheses are skipped. The field order and 0.01
                        // scale are the same as in ParseFishScriptFile, and fields past the sixth
                        // are ignored.
                        if( stemp.Contains( "(" ) && stemp.Contains( ")" ) )
                        {
                            stemp = stemp.Replace( "(", string.Empty );
                            stemp = stemp.Replace( ")", string.Empty );

                            string[] strData = stemp.Split( ',' );
                            if( strData.Length < 6 )
                                continue;

                            ScriptFrameDef frameinfo = new ScriptFrameDef();
                            frameinfo.bBigFish = System.Convert.ToBoolean( int.Parse( strData[0] ) );
                            frameinfo.iFishType = ushort.Parse( strData[1] );
                            frameinfo.iActFrameIndex = ushort.Parse( strData[2] );
                            frameinfo.iTrackID = ushort.Parse( strData[3] );
                            frameinfo.iX = short.Parse( strData[4] ) * 0.01f;
                            frameinfo.iY = short.Parse( strData[5] ) * 0.01f;
                            info.vcScriptFrame.Add( frameinfo );
                        }
                    }
                }

                // Scripts with ID 0 or below, or with no frames, are not stored. A repeated ID
                // makes Add throw.
                if( info.iScriptID > 0 && info.vcScriptFrame.Count > 0 )
                {
                    dicData.Add( info.iScriptID, info.vcScriptFrame );
                    info = new ScriptInfoDef();
                }
            }
        }
    }

    //回调脚本关键帧数据

    public class ScriptFrameDef
    {
        /// <summary>
        /// Filled from the six frame fields. iX and iY hold the parsed value times 0.01.
        /// </summary>
        public bool     bBigFish;
        public ushort   iActFrameIndex;
        public ushort   iTrackID;
        public ushort    iFishType;
        public float    iX;
        public float    iY;
    }

    //脚本组信息，脚本ID和这个ID对应的所有回调帧数据

    public class ScriptInfoDef
    {
        //脚本种类，列如debug脚本
        public int iScriptType;

        /// <summary>
        /// Set by ParseFishScriptFile_dat from the file name. ParseFishScriptFile keys the map by
        /// the header ID and leaves this 0.
        /// </summary>
        public int iScriptID;
        /// <summary>
        /// Only this list goes into the dictionary. The ID and type are not kept with it.
        /// </summary>
        public List<ScriptFrameDef> vcScriptFrame = new List<ScriptFrameDef>();
    }
}
