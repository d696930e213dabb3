// Stand-in server: an account's part in the rooms: the room it is in, and the connection it leaves it on closing.
namespace GameServer
{
    public partial class Account
    {
        public Room room;
        public Peer roomPeer;
    }
}
