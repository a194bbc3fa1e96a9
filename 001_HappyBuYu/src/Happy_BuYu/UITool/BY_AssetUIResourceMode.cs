/*
 * Builds the list of UI prefab paths to scan: first the common panel paths, then, in a lobby or
 * game scene, that scene's root UI prefab and its child panels. IsDone always reports true.
 * GetAssertPath returns the same list that each ScanningAssert call clears and refills.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Resource;

namespace Happy_BuYu.UITool
{
    public class BY_AssetUIResourceMode : IAssetScanMode
    {
        private List<string> m_lisPath = new List<string>();
        public BY_AssetUIResourceMode ()
        {

        }

        public void ScanningAssert()
        {
            m_lisPath.Clear();           
            m_lisPath.AddRange(BY_GlobalUIConfInfo.GetCommonPathPanel());
            string path = string.Empty;
            if (Application.loadedLevelName == "Lobby" || Application.loadedLevelName == "NewLobby")
            {
                path = "NewLobby/ui/prefab/BY_LobbyUI";
            }
            else if (Application.loadedLevelName == "Game" || Application.loadedLevelName == "NewGame")
            {
                path = "Game/ui/prefab/BY_GameUI";
            }
            // In scenes other than lobby or game, no scene path is added and the list holds only
            // the common panels.
            if (path != string.Empty)
            {
                m_lisPath.Add(path);
                m_lisPath.AddRange(BY_GlobalUIConfInfo.GetSonPathPanel(path));
            }
        }

        public bool IsDone()
        {
            return true;
        }

        public List<string> GetAssertPath()
        {
            return m_lisPath;
        }
    }
}
