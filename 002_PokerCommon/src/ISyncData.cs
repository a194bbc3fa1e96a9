/*
 * Contract for objects that sync their data for a named scene.
 */
using UnityEngine;
 public interface ISyncData {

    void SyncData(string strSceneName);
}
