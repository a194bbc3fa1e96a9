/*
 * Wraps Win32 window calls for the running player and subclasses its main window.
 * GetCurrentWindowHandle finds the process's top-level window with EnumWindows and caches it per
 * process id. HookWndProc saves the current window procedure in oldWndProc and installs
 * WindowProc2. WindowProc2 drags the window by its caption, turns releases on the minimize and
 * close buttons into system commands, hands message 0x0500 to the caller's callback, and passes
 * other messages to the saved procedure. UnHookWndProc puts the saved procedure back.
 */
using UnityEngine;  
using System;
using System.Diagnostics;
using System.Collections;  
using System.Runtime.InteropServices;  

namespace PokerUtil {
	public sealed class UnityWindowMsg  
	{ 
		/// <summary>
		/// A callback that returns false stops the enumeration early, and EnumWindows then returns
		/// false as well.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]  
		public static extern bool EnumWindows( WNDENUMPROC lpEnumFunc, uint lParam );
		
		[DllImport("user32.dll", SetLastError = true)]  
		public static extern IntPtr GetParent( IntPtr hWnd );
		
		[DllImport("user32.dll")]  
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint lpdwProcessId);
		
		[DllImport("user32.dll")]  
		public static extern bool IsWindow( IntPtr hWnd );
		
		[DllImport("user32.dll")]    
		public static extern bool FlashWindow( IntPtr hWnd, long bInvert );  
		
		[DllImport("user32.dll")]    
		public static extern IntPtr GetActiveWindow();  
		
		[DllImport("user32.dll")]  
		public static extern IntPtr SetCapture(IntPtr hWnd);
		
		[DllImport("user32.dll")]  
		public static extern long ReleaseCapture();
		
		[DllImport("user32.dll")]  
		public static extern long SetWindowPos(IntPtr hWnd,int pos,int x,int y,int width,int height,int flag);
		
		[DllImport("user32.dll")]  
		public static extern long GetCursorPos(IntPtr point);
		
		[DllImport("user32.dll")]  
		public static extern long GetWindowRect(IntPtr hWnd,IntPtr point);
		
		[DllImport("user32.dll",EntryPoint = "GetWindowLong")]  
		public static extern long GetWindowLong(IntPtr hWnd,int index);
		
		[DllImport("user32.dll",EntryPoint = "SetWindowLong")]  
		public static extern long SetWindowLong(IntPtr hWnd,int index,IntPtr dwNewLong);  
		
		[DllImport("user32.dll",EntryPoint = "GetWindowLong")]  
		private static extern int GetWindowLong32(IntPtr hWnd,int index);
		
		[DllImport("user32.dll",EntryPoint = "SetWindowLong")]  
		private static extern int SetWindowLong32(IntPtr hWnd,int index,IntPtr dwNewLong);  
		
		[DllImport("user32.dll",EntryPoint = "GetWindowLongPtr")]  
		private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd,int index);
		
		[DllImport("user32.dll",EntryPoint = "SetWindowLongPtr")]  
		private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd,int index,IntPtr dwNewLong);  
		
		/// <summary>
		/// A 64-bit process needs GetWindowLongPtr to read the full pointer. The 32-bit user32
		/// exports no GetWindowLongPtr, so GetWindowLong is used there.
		/// </summary>
		private static IntPtr GetWndProcPtr(IntPtr hWnd)
		{
			if (IntPtr.Size == 8)
				return GetWindowLongPtr64(hWnd, GWL_WNDPROC);
			return new IntPtr(GetWindowLong32(hWnd, GWL_WNDPROC));
		}
		
		private static void SetWndProcPtr(IntPtr hWnd, IntPtr proc)
		{
			if (IntPtr.Size == 8)
				SetWindowLongPtr64(hWnd, GWL_WNDPROC, proc);
			else
				SetWindowLong32(hWnd, GWL_WNDPROC, proc);
		}
		
		[DllImport("user32.dll",EntryPoint = "CallWindowProc")]  
		public static extern int CallWindowProc( IntPtr oldWndProc, IntPtr hwnd, uint msg, uint wParam, int lParam );  
		
		[DllImport("user32.dll",EntryPoint = "DefWindowProc")]  
		public static extern int DefWindowProc(IntPtr hwnd,uint msg,uint wParam,int lParam);  
		
		[DllImport("user32.dll",EntryPoint = "PostMessage")]  
		public static extern bool PostMessage( IntPtr hWnd, uint iMsgType, int wParam, int lParam ); 
		
		[DllImport("user32.dll",EntryPoint = "SetWindowTextW",CharSet = CharSet.Unicode)]
		public static extern bool SetWindowTextW(IntPtr hWnd, string title);
		
		[DllImport("kernel32.dll",EntryPoint = "SetLastError")]
		public static extern void SetLastError(uint dwErrCode);
		
		[DllImport("user32.dll",EntryPoint = "SendMessageA")]
		public static extern int SendMessage(  
		                                       IntPtr hwnd,   //当前窗口句柄。  
		                                       int wMsg,      //要发送的消息 。  
		                                       IntPtr wParam, //参数。  
		                                       IntPtr lParam  //参数。  
		                                       );  

		

		public delegate bool WNDENUMPROC(IntPtr hwnd, uint lParam);   
		
		// 得到系统度量標  
		[DllImport("user32")]  
		public static extern int GetSystemMetrics(int nIndex);  
		public const int SM_CXSCREEN = 0;  
		public const int SM_CYSCREEN = 1;  

		public static void SetWindowTitle(string title)
		{
			SetWindowTextW(GetCurrentWindowHandle(), title);
		}
		/// <summary>
		/// Maps a process id to its cached top-level window handle. EnumWindowsProc writes it and
		/// GetCurrentWindowHandle reads it.
		/// </summary>
		private static Hashtable processWnd = new Hashtable();  
		
		public static IntPtr GetCurrentWindowHandle()  
		{  
			IntPtr pWnd = IntPtr.Zero;  
			uint pid = (uint)Process.GetCurrentProcess().Id;  
			


				
			object winPtr = processWnd[pid];  
			if (winPtr != null)  
			{  
				pWnd = (IntPtr)winPtr;  
				
				// A cached handle is reused only while the window still exists. A destroyed window
				// falls through to a fresh enumeration.
				if (pWnd != IntPtr.Zero &&  UnityWindowMsg.IsWindow(pWnd))  
					return pWnd;  
				// 不是有效句柄就重找  
				pWnd = IntPtr.Zero;  
				
				
			}  
			bool result = EnumWindows(new WNDENUMPROC(EnumWindowsProc), pid);  
			
			// EnumWindows returns false both on failure and when the callback stops it. The
			// callback clears the last error first, so false with error 0 means a window was
			// cached. If nothing matched, IntPtr.Zero is returned.
			if (!result && Marshal.GetLastWin32Error() == 0)  
			{  
				winPtr = processWnd[pid];  
				if (winPtr != null)  
					pWnd = (IntPtr)winPtr;  
			}  
			return pWnd;  
		}  
		
		private static bool EnumWindowsProc(IntPtr hwnd, uint lParam)  
		{  
			uint pid = 0;  
			// Only top-level windows qualify. The first one owned by the process id in lParam is
			// cached, and returning false ends the enumeration.
			if (UnityWindowMsg.GetParent(hwnd) == IntPtr.Zero)  
			{  
				UnityWindowMsg.GetWindowThreadProcessId(hwnd, ref pid);  
				if (pid == lParam)  
				{  
					processWnd[pid] = hwnd;  
					UnityWindowMsg.SetLastError(0);  
					return false;  
				}  
			}  
			return true;  
		}  
		
		private static bool IsWndHooked = false;  
		/// <summary>
		/// g_pHookProc keeps the installed delegate reachable, so the garbage collector cannot free
		/// it while Windows still calls its function pointer.
		/// </summary>
		private static WindowProc g_pWinProc = null;  
		private static WindowProc g_pHookProc = null;  
		public delegate int WindowProc(IntPtr hwnd, uint msg, uint wParam, int lParam);  
		/// <summary>
		/// The procedure that was installed before the hook. Every message WindowProc2 does not
		/// consume goes here.
		/// </summary>
		private static IntPtr oldWndProc;  
		
		
		public static void HookWndProc(WindowProc proc)  
		{  
			// Installs only on the Windows player and only once. Later calls are ignored until
			// UnHookWndProc, including calls with a different proc.
			if( Application.platform == RuntimePlatform.WindowsPlayer && !IsWndHooked )
			{  
				// The old procedure must be read before it is replaced, since WindowProc2 forwards
				// to it from the first message on.
				oldWndProc = GetWndProcPtr(GetCurrentWindowHandle());
				g_pHookProc = new WindowProc(WindowProc2);
				SetWndProcPtr(GetCurrentWindowHandle(), Marshal.GetFunctionPointerForDelegate(g_pHookProc));
				g_pWinProc = proc;  
				IsWndHooked = true;  
			}  
		}  
		
		public static void UnHookWndProc()  
		{  
			if (IsWndHooked)
			{
				// The flag is cleared so that HookWndProc can install again. g_pWinProc and
				// g_pHookProc keep their values.
				IsWndHooked = false; 
				SetWndProcPtr(GetCurrentWindowHandle(), oldWndProc);
			} 
		}  

		public const int GWL_WNDPROC = -4;
		public const uint WM_LBUTTONUP = 0x0202;
		public const uint WM_MOUSEMOVE = 0x0200;  
		public const uint WM_NCMOUSEMOVE = 0x00A0;
		public const uint WM_NCLBUTTONDOWN = 0x00A1;
		public const uint WM_NCLBUTTONUP = 0x00A2;
		public const uint WM_NCLBUTTONDBLCLK = 0x00A3;
		public const uint WM_NCRBUTTONDOWN = 0x00A4;
		public const uint WM_NCRBUTTONUP = 0x00A5;
		public const uint WM_NCRBUTTONDBLCLK = 0x00A6;  
		public const uint WM_NCMBUTTONDOWN = 0x00A7;  
		public const uint WM_NCMBUTTONUP = 0x00A8;  
		public const uint WM_INITMENU = 0x0116;
		public const uint WM_SYSCOMMAND = 0x0112;  
		public const uint HTCAPTION = 2;  
		public const uint HTMINBUTTON = 8;  
		public const uint HTCLOSE = 20;  
		public const int SC_MINIMIZE = 0xF020;  
		public const int SC_MAXIMIZE = 0xF030;  
		public const int SC_NEXTWINDOW = 0xF040;  
		public const int SC_PREVWINDOW = 0xF050;  
		public const int SC_CLOSE = 0xF060;  
		
		public const int HWND_TOP = 0;  
		/// <summary>
		/// WindowProc2 passes SWP_NOSIZE | SWP_NOZORDER, so only the position changes and the size
		/// and insert-after arguments are ignored.
		/// </summary>
		public const int SWP_NOSIZE = 0x0001;  
		public const int SWP_NOMOVE = 0x0002;  
		public const int SWP_NOZORDER = 0x0004;  
		static int x = 0;  
		static int y = 0;  
		/// <summary>
		/// x and y hold the cursor's screen position when the caption was pressed, and these hold
		/// the window's top-left corner at that moment.
		/// </summary>
		static int ori_x = 0;  
		static int ori_y = 0;  
		enum  MOUSE_STATUS  
		{  
			NULL,  
			CAPTION,  
			MIN,  
			CLOSE  
		}  
		/// <summary>
		/// Records which nonclient part got the left-button press. It is NULL when no press is
		/// pending.
		/// </summary>
		static  MOUSE_STATUS mouse_down = MOUSE_STATUS.NULL;  
		
		[StructLayout(LayoutKind.Sequential,Pack = 1)]  
		[System.Serializable]  
		public struct POINT  
		{  
			public int x;  
			public int y;  
		}  
		/// <summary>
		/// Four 32-bit ints read from GetWindowRect's output. Only left and top are used.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 1)]  
		[System.Serializable]  
		public struct RECT  
		{  
			public int left;  
			public int top;  
			public int width;  
			public int height;  
		}  
		
		
		/// <summary>
		/// The replacement window procedure installed by HookWndProc. Cases that break return 0 to
		/// Windows, and the default case returns the saved procedure's result.
		/// </summary>
		public static int WindowProc2(IntPtr hWnd, uint msg, uint wParam, int lParam)  
		{  
			switch (msg)
			{  
			
			case WM_NCLBUTTONDOWN: 
				if (wParam == HTMINBUTTON)
				{  
					mouse_down = MOUSE_STATUS.MIN;  
				}  
				else if (wParam == HTCLOSE)
				{  
					mouse_down = MOUSE_STATUS.CLOSE;  
				}  
				else if (wParam == HTCAPTION)
				{  
					// One buffer sized for RECT is reused, first for the cursor point and then for
					// the window rectangle, and freed after both reads.
					IntPtr pPoint = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RECT)));  
					UnityWindowMsg.GetCursorPos(pPoint);  
					POINT cursorPoint = (POINT)Marshal.PtrToStructure(pPoint, typeof(POINT));  
					x = cursorPoint.x;  
					y = cursorPoint.y;  
					
					
					UnityWindowMsg.GetWindowRect(hWnd, pPoint);  
					RECT rc = (RECT)Marshal.PtrToStructure(pPoint, typeof(RECT));  
					
					ori_x = rc.left;  
					ori_y = rc.top;  
					
					mouse_down = MOUSE_STATUS.CAPTION;  
					
					
					// Capturing the mouse keeps move and button-up messages coming to this window
					// while the cursor leaves it during the drag.
					UnityWindowMsg.SetCapture(hWnd);  
					Marshal.FreeHGlobal(pPoint);  
				}  
				break;  
			case WM_MOUSEMOVE:  
				if (mouse_down == MOUSE_STATUS.CAPTION)  
				{  
					IntPtr pPoint = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(POINT)));  
					UnityWindowMsg.GetCursorPos(pPoint);  
					POINT cursorPoint = (POINT)Marshal.PtrToStructure(pPoint, typeof(POINT));  
					
					int temp_x = cursorPoint.x;  
					int temp_y = cursorPoint.y;  
					
					// The new top-left is the start corner plus the cursor's offset. Pressed at
					// (500, 300) with the window at (100, 50), a cursor at (520, 310) puts the
					// window at (120, 60).
					UnityWindowMsg.SetWindowPos(hWnd, 0, temp_x - x + ori_x, temp_y - y + ori_y, 10, 10,SWP_NOSIZE | SWP_NOZORDER);  
					Marshal.FreeHGlobal(pPoint);  
				}  
				else  
				{  
					UnityWindowMsg.CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);  
				}  
				break;  
			case WM_NCMOUSEMOVE:  
				if (mouse_down == MOUSE_STATUS.CAPTION)  
				{  
					IntPtr pPoint = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(POINT)));  
					UnityWindowMsg.GetCursorPos(pPoint);  
					POINT cursorPoint = (POINT)Marshal.PtrToStructure(pPoint, typeof(POINT));  
					
					int temp_x = cursorPoint.x;  
					int temp_y = cursorPoint.y;  
					
					UnityWindowMsg.SetWindowPos(hWnd, 0, temp_x - x + ori_x, temp_y - y + ori_y, 10, 10,SWP_NOSIZE | SWP_NOZORDER);  
					Marshal.FreeHGlobal(pPoint);  
					
				}  
				else  
				{  
					UnityWindowMsg.CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);  
				}  
				break;  
			case WM_NCLBUTTONUP:  
				// A release with no tracked press is consumed and never reaches the saved
				// procedure.
				if (mouse_down == MOUSE_STATUS.NULL)  
					break;  
				UnityWindowMsg.ReleaseCapture();  
				// Close or minimize fires only when the release lands on the button that was
				// pressed. The command is posted, so it is handled after this procedure returns.
				if (mouse_down == MOUSE_STATUS.CLOSE && wParam == HTCLOSE)
				{  
					UnityWindowMsg.PostMessage(hWnd, WM_SYSCOMMAND, SC_CLOSE, 0);  
					
				}  
				else if (mouse_down == MOUSE_STATUS.MIN && wParam == HTMINBUTTON)  
				{  
					UnityWindowMsg.PostMessage(hWnd, WM_SYSCOMMAND, SC_MINIMIZE, 0);  
				}  
				mouse_down = MOUSE_STATUS.NULL;  
				break;  
			// With capture set, the release that ends a caption drag arrives as a client message.
			// It ends the drag instead of reaching the saved procedure.
			case WM_LBUTTONUP:
				if (mouse_down != MOUSE_STATUS.NULL)
				{  
					UnityWindowMsg.ReleaseCapture();  
					mouse_down = MOUSE_STATUS.NULL;  
				}  
				else  
				{  
					UnityWindowMsg.CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);  
				}  
				break;  
			// These two messages are consumed: 0 is returned and the saved procedure never sees
			// them.
			case WM_NCRBUTTONDOWN:
			case 0x0313:
				break;
			case 0x0500:
				// g_pWinProc comes from HookWndProc. The callback runs before the saved procedure,
				// and neither result is returned.
				g_pWinProc(hWnd, msg, wParam, lParam);
				UnityWindowMsg.CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
				break;
			default:  
				return UnityWindowMsg.CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);  
			}  

			return 0;  
		}  
		
		/// <summary>
		/// Lets the callback passed to HookWndProc forward messages to the saved procedure.
		/// </summary>
		public static int CallNextWndProc(IntPtr hwnd, uint msg, uint wParam, int lParam)  
		{  
			return UnityWindowMsg.CallWindowProc(oldWndProc, hwnd, msg, wParam, lParam);  
		}  
		
	}  
	
}
