/*
 * Win32 interop behind the Windows side of PlatformAPI. It finds this process's top-level window
 * by enumerating windows and caches the handle per process id. It builds a dashed MAC string,
 * sends or posts window messages, sets the title and reads the command line. It also subclasses
 * the window procedure: _HookWndProc saves the original procedure and the work-area rectangle, and
 * WindowProc2 then handles non-client clicks itself, moving the window while the caption is held
 * and running minimize and close on release. The press position, window rectangle and mouse_down
 * are static fields that WindowProc2 and _resize share between messages.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;

namespace UserFobidden
{
 public class PlatformAPI_WIN32
 {
  /// <summary>
  /// Maps process id to window handle; EnumWindowsProc writes it and GetCurrentWindowHandle reads
  /// it. Both use uint keys, which matters because a boxed int would not match a boxed uint in a
  /// Hashtable.
  /// </summary>
  static Hashtable processWnd = new Hashtable();

  public delegate bool WNDENUMPROC(IntPtr hwnd, uint lParam);

  [DllImport("user32.dll", SetLastError = true)]
  public static extern bool EnumWindows(WNDENUMPROC lpEnumFunc, uint lParam);
  [DllImport("user32.dll", SetLastError = true)]
  public static extern IntPtr GetParent(IntPtr hWnd);
  [DllImport("user32.dll")]
  public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint lpdwProcessId);
  [DllImport("user32.dll")]
  public static extern bool IsWindow(IntPtr hWnd);
  [DllImport("user32.dll")]
  public static extern IntPtr GetActiveWindow();
  [DllImport("user32.dll")]
  public static extern bool FlashWindow(IntPtr hWnd, long bInvert);
  [DllImport("user32.dll", CharSet = CharSet.Unicode)]
  public static extern bool SetWindowTextW(IntPtr hWnd, string title);
  [DllImport("kernel32.dll")]
  public static extern void SetLastError(uint dwErrCode);
  [DllImport("Shell32.dll", CharSet = CharSet.Unicode)]
  public static extern int ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

  /// <summary>
  /// Reuses the cached handle while IsWindow still accepts it; otherwise it enumerates top-level
  /// windows again, and returns IntPtr.Zero if none belongs to this process.
  /// </summary>
  public static IntPtr GetCurrentWindowHandle()    
  {
   IntPtr hWnd = IntPtr.Zero;
   uint pid = (uint)Process.GetCurrentProcess().Id;
   object objProcessHWND = processWnd[pid];

   if (objProcessHWND != null)
   {
    hWnd = (IntPtr)objProcessHWND;
    if (hWnd != IntPtr.Zero && PlatformAPI_WIN32.IsWindow(hWnd))
    {
     return hWnd;
    }
    hWnd = IntPtr.Zero;
   }

   // EnumWindows returns false when the callback stops it early. The callback clears the last
   // error first, so false with error 0 means a window was found and stored.
   bool ret = EnumWindows(new WNDENUMPROC(EnumWindowsProc), pid);

   if (!ret && Marshal.GetLastWin32Error() == 0)
   {
    objProcessHWND = processWnd[pid];
    if (objProcessHWND != null)
     hWnd = (IntPtr)objProcessHWND;
   }
   return hWnd;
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

  public const uint HTCAPTION = 0x0002;
  public const uint HTMINBUTTON = 8;
  public const uint HTCLOSE = 20;

  public const int SC_MINIMIZE = 0xF020;
  public const int SC_MAXIMIZE = 0xF030;
  public const int SC_NEXTWINDOW = 0xF040;
  public const int SC_PREVWINDOW = 0xF050;
  public const int SC_CLOSE = 0xF060;

  public const int HWND_TOP = 0;
  public const int SWP_NOSIZE = 0x0001;
  public const int SWP_NOMOVE = 0x0002;
  public const int SWP_NOZORDER = 0x0004;

  /// <summary>
  /// Skips child windows; the first parentless window owned by process lParam is cached, and
  /// returning false ends the enumeration.
  /// </summary>
  private static bool EnumWindowsProc(IntPtr hwnd, uint lParam)
  {  
   uint processId = 0;
   if (GetParent(hwnd) == IntPtr.Zero)
   {
    PlatformAPI_WIN32.GetWindowThreadProcessId(hwnd, ref processId);
    if (processId == lParam)
    {
     processWnd[processId] = hwnd;
     // Zeroes the error code so GetCurrentWindowHandle can tell a stop by this callback from a
     // real EnumWindows failure.
     PlatformAPI_WIN32.SetLastError(0);
     return false;
    }
   }
   return true;
  }

  /// <summary>
  /// Takes the first interface with a non-empty physical address. PhysicalAddress.ToString gives
  /// bare hex digits, and inserting "-" at indexes 2, 5, 8, 11 and 14 turns "AABBCCDDEEFF" into
  /// "AA-BB-CC-DD-EE-FF". It returns an empty string if no interface has an address. If an
  /// exception is thrown, for example by Insert on an address under 12 digits, it returns "win32".
  /// </summary>
  public static string _GetMacAddress()
  {
   string PhysicalAddress = string.Empty;
   try
   {
    System.Net.NetworkInformation.NetworkInterface[] AllNetworkInterface = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
    foreach (System.Net.NetworkInformation.NetworkInterface networkInterface in AllNetworkInterface)
    {
     if (!networkInterface.GetPhysicalAddress().ToString().Equals(string.Empty))
     {
      PhysicalAddress = networkInterface.GetPhysicalAddress().ToString();
      for (int i = 1; i < 6; ++i)
      {
       PhysicalAddress = PhysicalAddress.Insert(3 * i - 1, "-");
      }
      break;
     }
    }
    return PhysicalAddress;
   }
   catch
   {
   }
   return "win32";
  }

  [DllImport("user32.dll")]
  public static extern short GetKeyState(int nVirtKey);
  [DllImport("user32.dll")]
  public static extern int CallWindowProc(IntPtr oldWndProc, IntPtr hwnd, uint msg, uint wParam, uint lParam);
  [DllImport("user32.dll")]
  public static extern int DefWindowProc(IntPtr hwnd, uint msg, uint wParam, int lParam);
  [DllImport("user32.dll")]
  public static extern long GetCursorPos(IntPtr point);
  [DllImport("user32.dll")]
  public static extern long SetWindowPos(IntPtr hWnd, int pos, int x, int y, int width, int height, int flag);
  [DllImport("user32.dll")]
  public static extern IntPtr SetCapture(IntPtr hWnd);
  [DllImport("user32.dll")]    
  public static extern long ReleaseCapture();
  [DllImport("user32.dll")]
  public static extern long GetWindowRect(IntPtr hWnd, IntPtr point);
  [DllImport("user32.dll")]
  public static extern long GetWindowLong(IntPtr hWnd, int index);
  [DllImport("user32.dll")]
  public static extern long SetWindowLong(IntPtr hWnd, int index, IntPtr dwNewLong);
  [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
  private static extern int GetWindowLong32(IntPtr hWnd, int index);
  [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
  private static extern IntPtr GetWindowLongPtr64(IntPtr hWnd, int index);
  [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
  private static extern int SetWindowLong32(IntPtr hWnd, int index, IntPtr dwNewLong);
  [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
  private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int index, IntPtr dwNewLong);

  /// <summary>
  /// GetWindowLongPtr is used only in a 64-bit process (IntPtr.Size 8); a 32-bit process goes
  /// through GetWindowLong and widens the int result.
  /// </summary>
  private static IntPtr GetWndPtr(IntPtr hWnd, int index)
  {
   return IntPtr.Size == 8 ? GetWindowLongPtr64(hWnd, index) : new IntPtr(GetWindowLong32(hWnd, index));
  }

  private static IntPtr SetWndPtr(IntPtr hWnd, int index, IntPtr value)
  {
   return IntPtr.Size == 8 ? SetWindowLongPtr64(hWnd, index, value) : new IntPtr(SetWindowLong32(hWnd, index, value));
  }

  /// <summary>
  /// oldWndProc holds the procedure saved when the hook was installed. Every forwarded message and
  /// the unhook depend on it.
  /// </summary>
  static IntPtr oldWndProc;
  /// <summary>
  /// Keeps the delegate referenced for as long as native code holds its function pointer, so the
  /// garbage collector cannot reclaim it.
  /// </summary>
  static WindowProc hookedWndProc;
  
  static bool IsWndHooked = false;
  public delegate int WindowProc(IntPtr hwnd, uint msg, uint wParam, uint lParam);

  private enum MOUSE_STATUS
  {
   NULL = 0,
   CAPTION,
   MIN,
   CLOSE
  };

  /// <summary>
  /// Cursor screen position captured when the left button went down on the caption; _resize
  /// measures movement from here.
  /// </summary>
  static int x = 0, y = 0;
  /// <summary>
  /// Records which non-client element took the left-button press; every button-up resets it to
  /// NULL.
  /// </summary>
  static MOUSE_STATUS mouse_down = MOUSE_STATUS.NULL;
  
  [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct RECT
  {
   public int left;
   public int top;
   public int right;
   public int bottom;
  };

  [Serializable, StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct POINT
  {
   public int x;
   public int y;
  };

  public static void SendMsg(int hWnd, uint iMsg, uint wParam, uint lParam, bool bSync)
  {
   // SendMessage blocks until the target window handles the message; PostMessage only queues it.
   if (bSync)
    PlatformAPI_WIN32.SendMessage(hWnd, iMsg, wParam, lParam);
   else
    PlatformAPI_WIN32.PostMessage(hWnd, iMsg, wParam, lParam);

  }

  public static void SetWindowTitle(string title)
  {
   SetWindowTextW(GetCurrentWindowHandle(), title);
  }

  /// <summary>
  /// Opens the URL through the shell's default handler for it.
  /// </summary>
  public static void _OpenWebView(string strURL)
  {
   ShellExecute(IntPtr.Zero, "open", strURL, String.Empty, String.Empty, 1);
  }

  /// <summary>
  /// Uses the pointer import and copies the ANSI text into a managed string, leaving the
  /// process-owned buffer untouched.
  /// </summary>
  public static string GetCmdline()
  {
   return Marshal.PtrToStringAnsi(GetCommandLinePtr());
  }

  [DllImport("Kernel32.dll")]
  public static extern string GetCommandLineA();

  [DllImport("Kernel32.dll", EntryPoint = "GetCommandLineA")]
  private static extern IntPtr GetCommandLinePtr();

  [DllImport("user32.dll")]
  public static extern uint SendMessage(int hWnd, uint Msg, uint wParam, uint lParam);

  [DllImport("user32.dll")]
  public static extern uint PostMessage(int hWnd, uint Msg, uint wParam, uint lParam);

  [DllImport("user32.dll")]
  public static extern bool SystemParametersInfo(uint uiAction, int uiParam, IntPtr pvParam, uint fWinIni);

  /// <summary>
  /// Filled once by _HookWndProc and used by _resize as the bounds for clamping.
  /// </summary>
  private static RECT WORKAREA_RECT;
  /// <summary>
  /// Window rectangle captured at the caption press; the drag offset is added to its left and top.
  /// </summary>
  private static RECT WINDOW_RECT;


  /// <summary>
  /// The new position is the window origin at press plus cursor movement since press. A press at
  /// (500,300) with the window at left 100, top 50 and the cursor now at (520,290) gives (120,40).
  /// The result is then clamped so at least 30 pixels stay inside the work area horizontally, the
  /// top never rises above the work area, and the top stays 30 pixels above its bottom. SWP_NOSIZE
  /// makes the 10x10 size arguments ignored.
  /// </summary>
  static void _resize(IntPtr hWnd)
  {
   POINT pt;
   IntPtr _pt = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(POINT)));
   GetCursorPos(_pt);
   pt = (POINT)Marshal.PtrToStructure(_pt, typeof(POINT));
   int x_ = (pt.x - x) + WINDOW_RECT.left;
   int y_ = (pt.y - y) + WINDOW_RECT.top;
   int dx = WINDOW_RECT.right - WINDOW_RECT.left;
   int dy = WINDOW_RECT.bottom - WINDOW_RECT.top;

   if (x_ + dx < (WORKAREA_RECT.left + 30))
   {
    x_ = WORKAREA_RECT.left + 30 - dx;
   }

   if (y_ < WORKAREA_RECT.top)
   {
    y_ = WORKAREA_RECT.top;
   }

   if (x_ + 30 > WORKAREA_RECT.right)
   {
    x_ = WORKAREA_RECT.right - 30;
   }

   if (y_ + 30 > WORKAREA_RECT.bottom)
   {
    y_ = WORKAREA_RECT.bottom - 30;
   }

   SetWindowPos(hWnd, 0, x_, y_, 10, 10, SWP_NOSIZE | SWP_NOZORDER);
   Marshal.FreeHGlobal(_pt);
  }

  /// <summary>
  /// Runs only once until unhooked; the window must already exist, since both the saved procedure
  /// and the replacement use GetCurrentWindowHandle. The stored rectangle must be read before the
  /// hook so _resize has bounds from the first drag.
  /// </summary>
  public static void _HookWndProc()
  {
   if (!IsWndHooked)
   {
    IntPtr _rect = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RECT)));
    SystemParametersInfo(48, 0, _rect, 2);
    WORKAREA_RECT = (RECT)Marshal.PtrToStructure(_rect, typeof(RECT));

    oldWndProc = GetWndPtr(PlatformAPI_WIN32.GetCurrentWindowHandle(), PlatformAPI_WIN32.GWL_WNDPROC);
    hookedWndProc = new WindowProc(PlatformAPI_WIN32.WindowProc2);
    SetWndPtr(PlatformAPI_WIN32.GetCurrentWindowHandle(), PlatformAPI_WIN32.GWL_WNDPROC, Marshal.GetFunctionPointerForDelegate(hookedWndProc));

    IsWndHooked = true;

    UnityEngine.Debug.Log("hook window ok.");
   }
  }

  public static void _UnHookWndProc()
  {
   // The flag is cleared before restoring, so a later _HookWndProc can install the hook again.
   if (IsWndHooked)
   {
    IsWndHooked = false;

    Utilities.Logger.LogDebug("Unhook wnd proc.");

    SetWndPtr(GetCurrentWindowHandle(), GWL_WNDPROC, oldWndProc);
   }
  }

  

  /// <summary>
  /// Replacement window procedure. Handled cases return 0 without reaching the original procedure;
  /// all other messages are passed to it.
  /// </summary>
  private static int WindowProc2(IntPtr hWnd, uint msg, uint wParam, uint lParam)
  {
   switch (msg)
   {
    // Unhooks first, then reposts the same message, so it comes back through the queue to the
    // restored original procedure.
    case 0x0010:
     {
      _UnHookWndProc();
      PlatformAPI_WIN32.PostMessage(hWnd.ToInt32(), msg, wParam, lParam);
     }
     break;
    case 0x0104:
     {
      // With wParam 13 and key 18 held (a negative GetKeyState means the high bit is set), the
      // message is swallowed; any other key goes to the original procedure.
      if (wParam == 13 && GetKeyState(18) < 0)
      {
       break;
      }
      return CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
     }
    // This message and the WM_NCRBUTTONDOWN case further down are swallowed and return 0.
    case 0x0313:
     {
     }
     break;
    // WM_NCLBUTTONDOWN is not forwarded, so default dragging, minimize and close are replaced by
    // the code below. A caption press records the cursor and window rectangle in one buffer, sized
    // as RECT so it holds either struct. It then captures the mouse so later moves arrive as
    // client WM_MOUSEMOVE even outside the window.
    case 0x00A1:
     {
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
       IntPtr _pt = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(RECT)));
       POINT pt;
       GetCursorPos(_pt);
       pt = (POINT)Marshal.PtrToStructure(_pt, typeof(POINT));
       x = pt.x;
       y = pt.y;

       GetWindowRect(hWnd, _pt);
       RECT rect = (RECT)Marshal.PtrToStructure(_pt, typeof(RECT));
       WINDOW_RECT = rect;

       mouse_down = MOUSE_STATUS.CAPTION;
       SetCapture(hWnd);
       Marshal.FreeHGlobal(_pt);
      }
     }
     break;
    // Non-client and client moves both drag the window while the caption is held; otherwise the
    // original procedure handles them.
    case 0x00A0:
     {
      if (mouse_down == MOUSE_STATUS.CAPTION)
      {
       _resize(hWnd);
      }
      else
      {
       CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
      }
     }
     break;
    case 0x0200:
     {
      if (mouse_down == MOUSE_STATUS.CAPTION)
      {
       _resize(hWnd);
      }
      else
      {
       CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
      }
     }
     break;
    // The action fires only if the button is released over the element it was pressed on; pressing
    // close and releasing over the caption just resets the state.
    case 0x00A2:
     {
      if (mouse_down != MOUSE_STATUS.NULL)
      {
       ReleaseCapture();
       if (mouse_down == MOUSE_STATUS.CLOSE && wParam == HTCLOSE)
       {
        PlatformAPI_WIN32.PostMessage(hWnd.ToInt32(), WM_SYSCOMMAND, SC_CLOSE, 0);
       }
       else if (mouse_down == MOUSE_STATUS.MIN && wParam == HTMINBUTTON)
       {
        PlatformAPI_WIN32.PostMessage(hWnd.ToInt32(), WM_SYSCOMMAND, SC_MINIMIZE, 0);
       }
       mouse_down = MOUSE_STATUS.NULL;
      }
     }
     break;
    // Because of mouse capture, the release after a caption press usually arrives here as a client
    // message, and this ends the drag.
    case 0x0202:
     {
      if (mouse_down != MOUSE_STATUS.NULL)
      {
       ReleaseCapture();
       mouse_down = MOUSE_STATUS.NULL;
      }
      else
      {
       CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
      }
     }
     break;
    case 0x00A4:
     {
     };
     break;
    default:
     {
      return CallWindowProc(oldWndProc, hWnd, msg, wParam, lParam);
     }
   }
   // Every handled message that breaks out of the switch reports 0 to Windows.
   return 0;
  }

  /// <summary>
  /// Forwards to the saved original procedure, the same as the default branch of WindowProc2.
  /// </summary>
  private static int CallNextWndProc(IntPtr hwnd, uint msg, uint wParam, uint lParam)
  {
   return CallWindowProc(oldWndProc, hwnd, msg, wParam, lParam);
  }
 }
}
