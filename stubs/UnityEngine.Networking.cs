// Stand-in for the engine's old networking module (namespace UnityEngine.Networking). No server runs
// here: every NetworkBehaviour is the local player, and nothing is serialized over a network.
namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer
        {
            get { return true; }
        }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
        {
            return false;
        }

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }
    }

    public class NetworkWriter
    {
    }

    public class NetworkReader
    {
    }
}
