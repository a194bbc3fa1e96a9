// Part of the stand-in for the game's servers (not a rebuild): the state they share, seeded from Data/seed.txt.
namespace Server
{
    /// <summary>
    /// A piece of equipment (gun, medal) a user owns, known by its uuid.
    /// </summary>
    public class ServerEquip
    {
        public int m_iUUID;
        public int m_iEquipmentID;
        public int m_iLevel;
        public int m_iExp;
        public bool m_bEquipped;
    }
}
