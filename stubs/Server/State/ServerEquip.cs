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
