/*
 * Collision contracts: objects that can be hit expose their collision points, and a bullet's
 * CollisionObject checks a list of such objects and returns a bool.
 */
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// 我部分,子弹/图标/骨骼包围盒交加碰撞检测
	/// </summary>

	
	// 碰撞检测接口
	public interface ICollision
	{
		List<CollisionPoint> GetCollision();
	}
	
	// 有碰撞检测功能能受击的对象
	public interface BY_IBumped
	{
		List<CollisionPoint> GetCollision();
	}
	// 有碰撞检测触发功能的对象(子弹)
	public interface BY_IBump
	{
		bool CollisionObject(List<BY_IBumped> bumpedObjs);
	}
}
