/*
 * Singleton friend manager that creates its FriendNetwork instance when constructed; FriendNetwork
 * declares no members.
 */
namespace Assets.Scripts.Friend
{
    class FriendManager : TSingleton<FriendManager>
    {
        public FriendNetwork network;

        public FriendManager()
        {
            network = new FriendNetwork();
        }
    }

    class FriendNetwork
    {
    }
}
