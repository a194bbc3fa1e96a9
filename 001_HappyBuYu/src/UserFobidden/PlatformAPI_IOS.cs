/*
 * Declares an empty iOS platform class with no members.
 */
using UnityEngine;

namespace UserFobidden
{
 public class PlatformAPI_IOS
 {
 }
}
