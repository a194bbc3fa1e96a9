/*
 * The cursor is a small state machine: Update switches between NORMAL and PRESSED as the left
 * button goes down and up, and OnGUI draws the texture for the current state at the mouse position
 * on each GUI pass.
 */
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// Draws the game's own cursor with OnGUI, centred on the mouse. Its textures are loaded in
	/// Awake, so the assets must be available when the component wakes.
	/// </summary>
	public class BY_MouseCursor : MonoBehaviour  
	{
		public enum MouseStatus
		{
			//正常
			NORMAL = 1,
			//点击
			PRESSED = 2,
			//悬浮在按钮上
			ON_BUTTON = 3,
		}
		
		/// <summary>
		/// Loaded once in Awake; the draw size always comes from m_normalTexture, whichever texture
		/// is drawn.
		/// </summary>
		private Texture2D m_normalTexture;
		private Texture2D m_pressedTexture;
		private Texture2D m_onButtonTexture;
		
		//绘制区域
		private Rect m_drawRect = new Rect();
		
		//鼠标状态
		private MouseStatus m_eMouseStatus = MouseStatus.NORMAL;
		
		//帧数
		private uint m_iCount;
		
		public BY_MouseCursor()
		{
		}
		
		private void Awake()
		{
            m_normalTexture = AssetUtil.GetAsset(GameType.JHBY, "Common/Cursor/CursorPic_a") as Texture2D;
			m_pressedTexture = AssetUtil.GetAsset(GameType.JHBY, "Common/Cursor/CursorPic_b") as Texture2D;
			m_onButtonTexture = AssetUtil.GetAsset(GameType.JHBY, "Common/Cursor/CursorPic") as Texture2D;
			
			m_drawRect.width = m_normalTexture.width;
			m_drawRect.height = m_normalTexture.height;
			
			//Windows平台隐藏系统鼠标
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                Screen.showCursor = false;
            }
		}
		
		public void Update()
		{
			if(m_eMouseStatus == MouseStatus.ON_BUTTON)
			{
				// While ON_BUTTON, the check below runs only on every fifth update, and the
				// counter then restarts at 0.
				m_iCount++;
				if(m_iCount >= 5)
				{
					m_iCount = 0;
				}else
				{
					return;
				}
				//判定结束悬浮在按钮上
                bool isMouseOnButton = false;
				if(!isMouseOnButton)
				{
					m_eMouseStatus = MouseStatus.NORMAL;
					m_drawRect.width = m_normalTexture.width;
					m_drawRect.height = m_normalTexture.height;
				}
			}else
			if(m_eMouseStatus == MouseStatus.NORMAL)
			{
                // Left button only: button down moves NORMAL to PRESSED, and button up in the
                // PRESSED branch returns it to NORMAL.
                if (Input.GetMouseButtonDown(0))
				{
					m_eMouseStatus = MouseStatus.PRESSED;
					m_drawRect.width = m_normalTexture.width;
					m_drawRect.height = m_normalTexture.height;
				}
			}else
			{
                if (Input.GetMouseButtonUp(0))
				{
					m_eMouseStatus = MouseStatus.NORMAL;
					m_drawRect.width = m_normalTexture.width;
					m_drawRect.height = m_normalTexture.height;
				}
			}
		}
		
		private void OnGUI()
		{
            m_drawRect.x = Input.mousePosition.x - m_drawRect.width / 2;
			// Input.mousePosition counts y from the bottom while GUI counts from the top, so y is
			// flipped. With a 600-high screen, mouse y 100 and a 32-high texture, the top of the
			// rect is 600 - (100 + 16) = 484, which centres the image on the pointer.
			m_drawRect.y = Screen.height - (Input.mousePosition.y + m_drawRect.height / 2);
			if(m_eMouseStatus == MouseStatus.ON_BUTTON)
			{
				// The on-button image is drawn 8 to the right of and 12 below the centred
				// position.
				m_drawRect.x += 8;
				m_drawRect.y += 12;
				GUI.DrawTexture(m_drawRect, m_onButtonTexture);
			}else
			if(m_eMouseStatus == MouseStatus.NORMAL)
			{
				GUI.DrawTexture(m_drawRect, m_normalTexture);
			}else
			{
				GUI.DrawTexture(m_drawRect, m_pressedTexture);
			}
		}
	}
}
