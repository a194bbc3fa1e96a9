using UnityEngine;

namespace AssetUpdate
{
    /// <summary>
    /// The updater that AssetUpdateListener's events name; nothing in the game runs one.
    /// </summary>
    public class AssetUpdater : MonoBehaviour
    {
    }
}
