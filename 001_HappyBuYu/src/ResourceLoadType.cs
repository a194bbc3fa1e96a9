/*
 * Two load paths: plain resources or asset bundles.
 */
using UnityEngine;

public enum ResourceLoadType
{
    RLT_RESOURCE,
    RLT_ASSETBUNDLE,
}
