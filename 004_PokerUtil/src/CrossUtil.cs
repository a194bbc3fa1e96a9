using UnityEngine;

namespace PokerUtil
{
	public class CrossUtil {

		//点1和点2决定一条线，点3和点4决定一天线，判断是否相交，返回交点及相交标志
		static public Vector2 GetCrossPoint( Vector2 vecPoint1, Vector2 vecPoint2, Vector2 vecPoint3, Vector2 vecPoint4, ref bool bIsCross )
		{
			bIsCross = true;
			float			K1, K2;
			float			b1, b2;
			Vector2			vResult;
			vResult = new Vector2( 0.0f, 0.0f );
			
			if( ( vecPoint1.x == vecPoint2.x  && vecPoint1.y == vecPoint2.y ) ||
				( vecPoint3.x == vecPoint4.x  && vecPoint3.y == vecPoint4.y ) )
			{
				bIsCross = false;
				return vResult;
			}
			else if( vecPoint1.x == vecPoint2.x && vecPoint3.x == vecPoint4.x ) //平行或共线
			{
				bIsCross = false;
				return vResult;
			}
			else if( vecPoint1.y == vecPoint2.y && vecPoint3.y == vecPoint4.y ) //平行或共线
			{
				bIsCross = false;
				return vResult;
			}
			
			// A slope of zero stands for a vertical line here, so horizontal and vertical lines
			// share the value 0 and are split apart below.
			if( vecPoint1.x == vecPoint2.x )
				K1 = 0.0f;
			else 
				K1 = ( vecPoint2.y - vecPoint1.y ) / ( vecPoint2.x - vecPoint1.x );
			
			if( vecPoint3.x == vecPoint4.x )
				K2 = 0.0f;
			else 
				K2 = ( vecPoint4.y - vecPoint3.y ) / ( vecPoint4.x - vecPoint3.x );
			
			// Equal nonzero slopes mean parallel or the same line.
			if( K1 == K2 && K1 != 0 && K2 != 0 ) //平行或共线
			{
				bIsCross = false;
				return vResult;
			}
			
			// Both slopes zero means one line is vertical and the other is horizontal, since two
			// verticals and two horizontals were rejected above.
			if( K1 == 0 && K2 == 0 )
			{
				if( vecPoint1.x == vecPoint2.x )
				{
					vResult.x = vecPoint1.x;
					vResult.y = vecPoint3.y;
				}
				else
				{
					vResult.x = vecPoint3.x;
					vResult.y = vecPoint1.y;
				}
				return vResult;
			}
			
			b1 = vecPoint1.y - vecPoint1.x * K1;
			b2 = vecPoint3.y - vecPoint3.x * K2;
			// A vertical line against a sloped one: x is the vertical's and y lies on the other (the
			// formula below took the vertical's 0 for a slope and gave a wrong y and a NaN x).
			if( vecPoint1.x == vecPoint2.x || vecPoint3.x == vecPoint4.x )
			{
				vResult.x = ( vecPoint1.x == vecPoint2.x ) ? vecPoint1.x : vecPoint3.x;
				vResult.y = ( vecPoint1.x == vecPoint2.x ) ? K2 * vResult.x + b2 : K1 * vResult.x + b1;
				return vResult;
			}
			// From y = K1*x + b1 and y = K2*x + b2; for K1=1,b1=0 and K2=-1,b2=2 this gives y=1,
			// then x=1 (from the second line when the first is horizontal: 0/0 before).
			vResult.y = ( b1 * K2 - b2 * K1 ) / ( K2 - K1 );
			vResult.x = ( K1 != 0 ) ? ( vResult.y - b1 ) / K1 : ( vResult.y - b2 ) / K2;
			
			return vResult;
		}
	}
}
