/*
 * Splits the process's command line into argv-style strings with the Windows shell parser. The
 * results go to the static m_strArrArgv and m_iArgc, which every instance shares.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

namespace PokerUtil
{
	public class CommandLine {

		public static string[]	m_strArrArgv;
		public static int       m_iArgc		= 0;

		[DllImport( "shell32.dll" )]
		private static extern IntPtr CommandLineToArgvW( IntPtr lpCmdLine, out int pNumArgs );

		[DllImport( "kernel32.dll" )]
		private static extern IntPtr GlobalFree( IntPtr hMem );
		[DllImport( "kernel32.dll" )]
		private static extern IntPtr GetCommandLineW();

		public void CmdLineToArgvW()
		{
			IntPtr ptrToCmdLine 
			= CommandLine.CommandLineToArgvW( CommandLine.GetCommandLineW(), out CommandLine.m_iArgc );
			try
			{
				CommandLine.m_strArrArgv = new string[ CommandLine.m_iArgc ];
	
				for( int i = 0; i < CommandLine.m_iArgc; i++ )
				{
					// The returned block is an array of m_iArgc string pointers, so entry i is
					// read at byte offset i times the pointer size.
					CommandLine.m_strArrArgv[ i ] 
						= Marshal.PtrToStringAuto( Marshal.ReadIntPtr( ptrToCmdLine, i * IntPtr.Size ) ); 
				}
			}
			finally
			{
				// The block is released even when reading an entry throws.
				CommandLine.GlobalFree( ptrToCmdLine );
			}
		}
	}
}
