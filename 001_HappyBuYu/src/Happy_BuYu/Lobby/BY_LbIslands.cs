/*
 * A factory that maps an island id to its subclass of BY_LbIslandBase and passes along the room
 * type and camera zoom target.
 */
using UnityEngine;


namespace Happy_BuYu.Lobby
{
    public class BY_LbIslands
    {
        public static BY_LbIslandBase GetIslandClass(GameObject island,int id,int roomtype,Vector3 zoomPos)
        {
            switch (id)
            {
                case 1:
                    return new MysteryVolcano(island,id,roomtype,zoomPos);               
                case 2:
                    return new KingOfKing(island,id, roomtype, zoomPos);                
                case 3:
                    return new GoldenCoast(island,id, roomtype, zoomPos);               
                case 4:
                    return new PrehistoricRelic(island,id, roomtype, zoomPos);               
                case 5:
                    return new SecretChasm(island,id, roomtype, zoomPos);               
                // Ids outside 1 to 5 produce null.
                default:
                    return null;            
            }
        }
    }
}
