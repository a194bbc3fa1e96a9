/*
 * Copies sections of ConfGameData into static fields and answers queries from them. There are
 * three holders: activity settings with time windows checked against BY_GlobalData.g_iServerTime,
 * a bad-word filter, and the list of buy entries. Fields start at 0 or empty, so each holder's
 * parse method must run before its queries mean anything. The filter builds a hash set plus two
 * per-character bitmaps. These let the scan skip characters that cannot start or continue a bad
 * word; matches are then replaced with random symbols.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Happy_BuYu.GlobalVO;



namespace Happy_BuYu.GlobalVO
{
	public class BY_ActivityProfiles
	{
		public static int		m_iActivityId = 0;
		public static int		m_iActivityPeriod = 0;
		public static string	m_szActivityTips = string.Empty;
		public static int		m_iRoomActivityStartTime = 0;
		public static int		m_iRoomActivityEndTime = 0;
		public static int		m_iActivityRoomOpenTime = 0;
		public static int		m_iActivityRoomCloseTime = 0;
		public static int		m_iWebActivityStartTime = 0;
		public static int		m_iWebActivityEndTime = 0;
		public static int		m_iActivityWebWidth = 0;
		public static int		m_iActivityWebHeight = 0;
		public static string    m_strActivityUrlCS = string.Empty;
		public static string    m_strActivityUrlZS = string.Empty;
		
		public 	static int		m_iActivityMoneyPresentStartTime = 0;
		public 	static int		m_iActivityMoneyPresentEndTime = 0;
		
		/// <summary>
		/// Copies the values without checking them and always returns true.
		/// </summary>
		public static bool ParseConfig(ConfGameData data)
		{
			m_iActivityId			= data.iActivityId;
			m_iActivityPeriod		= data.iActivityPeriod;
			m_szActivityTips		= data.szActivityTips;
			m_iRoomActivityStartTime= data.iRoomActivityStartTime;
			m_iRoomActivityEndTime	= data.iRoomActivityEndTime;
			m_iActivityRoomOpenTime	= data.iActivityRoomOpenTime;
			m_iActivityRoomCloseTime= data.iActivityRoomCloseTime;
			m_iWebActivityStartTime	= data.iWebActivityStartTime;
			m_iWebActivityEndTime	= data.iWebActivityEndTime;	
			m_iActivityWebWidth		= data.iActivityWebWidth;
			m_iActivityWebHeight	= data.iActivityWebHeight;
			m_strActivityUrlCS		= data.strActivityUrlCS;
			m_strActivityUrlZS		= data.strActivityUrlZS;
			
			m_iActivityMoneyPresentStartTime = data.iActivityMoneyPresentStartTime;
			m_iActivityMoneyPresentEndTime = data.iActivityMoneyPresentEndTime;
			
			return true;
		}

		/// <summary>
		/// Run type 3 returns the ZS URL; every other run type returns the CS URL.
		/// </summary>
		public static string GetActivityURL()
		{
			if( BY_CenterServerManage.GetRunType() == 3 )
			{
				return m_strActivityUrlZS;
			}
			else
			{
				return m_strActivityUrlCS;
			}
		}
		
		/// <summary>
		/// Both ends of the window are excluded. With start 100 and end 200, a server time of 150
		/// gives true, while 100 or 200 gives false.
		/// </summary>
		public static bool bRoomActivityTime
		{
			get
			{
				if( BY_GlobalData.g_iServerTime > m_iRoomActivityStartTime && BY_GlobalData.g_iServerTime < m_iRoomActivityEndTime )
				{
					return true;
				}
				
				return false;
			}
		}
		
		public static bool bWebActivityTime
		{
			get
			{
				if( BY_GlobalData.g_iServerTime > m_iWebActivityStartTime && BY_GlobalData.g_iServerTime < m_iWebActivityEndTime )
				{
					return true;
				}
				
				return false;
			}
		}
		
		/// <summary>
		/// True while either the room window or the web window is open.
		/// </summary>
		public static bool bActivityTime
		{
			get
			{
				return (bRoomActivityTime || bWebActivityTime);
			}
		}
		
		/// <summary>
		/// Uses the same exclusive start and end rule as the other windows.
		/// </summary>
		public static bool bActivityMoneyPresent
		{
			get
			{
				if( BY_GlobalData.g_iServerTime > m_iActivityMoneyPresentStartTime && BY_GlobalData.g_iServerTime < m_iActivityMoneyPresentEndTime )
				{
					return true;
				}
				return false;
			}
		}
	}
	
	
	public class BY_BadWordProfiles
	{
		public static List<string> m_lisBadWords = new List<string>();
		/// <summary>
		/// Holds each distinct bad word for exact substring lookups. ParseConf only adds to it, so
		/// words from earlier calls stay.
		/// </summary>
		private static HashSet<string> hash2 = new HashSet<string>();	
		/// <summary>
		/// Indexed by character code: firstCharCheck marks characters that begin some bad word, and
		/// allCharCheck marks characters found anywhere in one.
		/// </summary>
		private static BitArray firstCharCheck = new BitArray( 65535);
        private static BitArray allCharCheck = new BitArray(65535);
		/// <summary>
		/// The length of the longest bad word caps the substring lengths that ContainsBadWord
		/// tries.
		/// </summary>
		private static int maxLength = 0;
			//替换为
		private static string[] replaceString = new string[]{"!","@","#","$","^","&","*","(","*"};
		
		public static bool ParseConf(ConfGameData data)
		{
			m_lisBadWords = data.m_lisBadWords;
			
			
			foreach(string bad in m_lisBadWords)
			{
				// Duplicate words are skipped, so each word updates the bitmaps and maxLength only
				// once.
				if(!hash2.Contains(bad))
				{
					hash2.Add(bad);
					
					maxLength = Math.Max( maxLength, bad.Length );
					
                    firstCharCheck[bad[ 0 ]] = true;
					
					
					foreach(char c in bad)
					{
						allCharCheck[ c ] = true;
					}
					
				}
				
			}
			
			return true;
		}
		
		
		
		
        /// <summary>
        /// Each pass finds one bad word and replaces every occurrence with a single random symbol,
        /// whatever the word's length. After five passes it stops even if bad words remain. With
        /// bad words "ab" and "cd", "xabcd" becomes "x#cd" and then "x#@" (the symbols vary).
        /// </summary>
        public static string BadWordProcess(string text)
        {
        	string badString = string.Empty;
        	int maxWords = 5;
            for(var i =0;i<maxWords;i++ )
            {
         		if( ContainsBadWord( text,ref badString) )
       	        {
       	         	text = text.Replace( badString, replaceString[UnityEngine.Random.Range(0,replaceString.Length)]);
       	        }
				else
				{
					break;
				}
            }
            
            return text;
        }
        
        
        /// <summary>
        /// Returns the match that starts earliest and, at that start, the shortest one. When the
        /// character at i cannot begin a word, i jumps ahead to the next one that can, or to the
        /// last character.
        /// </summary>
        private static bool ContainsBadWord( string text, ref string badWord )
        {
        	for(var i =0;i<text.Length;++i)
        	{
        		if(!firstCharCheck[ text[i] ])
        		{
        			while( i< text.Length -1  && !firstCharCheck[ text[++i] ] )
							{
								
							}
        		}
        		
        		// j is the length tried, capped by maxLength and by the characters left. Growth
        		// stops at the first character that appears in no bad word, since no longer
        		// substring could match.
        		for(int j=1;j <= Math.Min(maxLength,text.Length-i);++j)
        		{
        			if( !allCharCheck[text[i+j-1]] )
        			{
        				break;
        			}
        			
        			string sub = text.Substring(i,j);
        			
        			
        			if(hash2.Contains(sub))
        			{
        				badWord = sub;
        				return true;
        			}
        		}
        	}
        	
        	return false;
        }
        
	}
	
	
	public class BY_BuyProfiles
	{
		public static List<BuyAttribute> m_listBuyAttri = new List<BuyAttribute>();
		
		public static bool ParseConf(ConfGameData data)
		{
			// Keeps a reference to the config's list instead of copying it.
			m_listBuyAttri = data.m_listBuyAttri;
			
			return true;
		}
		
		/// <summary>
		/// Linear scan that returns the first entry with a matching ID, or null if none matches.
		/// </summary>
		public static BuyAttribute GetBuyAttribute( int buyid )
		{
			foreach( BuyAttribute buyAttribute in m_listBuyAttri )
			{
				if( buyAttribute.iBuyID == buyid )
				{
					return buyAttribute;
				}
			}
			
			return null;
		}
	}
	
	/// <summary>
	/// Serializable so the entries can be stored in ConfGameData's buy list.
	/// </summary>
	[Serializable]
	public class BuyAttribute
	{
		public  int		iBuyID;
		public	int 	iPokerMoney;
		public 	int 	iYBNum;	//点券数量
		public 	int 	iHappyPoint;	//欢乐豆数量
		public 	int		iIconID;	
		public	string	strIconName;			
		public 	string 	strDescription;   //描述
		public 	int 	iGiveMilitaryVal;
		public 	int 	iGiveActivityVal;
		
		public 	int		iAndroidPrice;
		public 	int		iAndroidInfullID;
		
		public 	int 	iIosPrice;
		public 	int		iIosInfullID;
		public 	string	strIosBill;
		
		public 	int 	iPcBuyGoodsID;//电信商城购买的物品ID
		public	int		iGoodsID;
		public 	int		iGoodsType;
		public 	int 	iPropID;
		//组选择
		public	int		iSellGroupNum;
	}
}
