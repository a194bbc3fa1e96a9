#!/bin/sh
# Stand-in for ActiForm.exe, the Windows web-view window that BY_WebView starts (not a rebuild of
# it): arguments url [width height]. It fetches nothing: it says which page it shows, and a second
# later, as a window the user closed, writes result.dat (an empty first line) in its working folder.
echo "ActiForm: shows $1${2:+ ($2 x $3)}"
sleep 1
echo > result.dat.tmp && mv result.dat.tmp result.dat
