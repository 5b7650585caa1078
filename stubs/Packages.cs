// Stand-ins for the packages that the game's scripts use, with the members that they call: TextMeshPro's
// TMP_Text, Unity UI's Slider, Unity's AI module (NavMeshAgent, NavMesh, NavMeshHit) and the A* Pathfinding
// Project's AIPath. There is no navigation graph: an agent goes straight to its destination at its speed
// while it is enabled, and a sampled point is the point on the floor below it.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 destination;
        bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return hasDestination = true;
        }

        void Update()
        {
            if (hasDestination) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return true;
        }
    }
}

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 5;
        // No destination until one is set.
        public Vector3 destination = new Vector3(float.PositiveInfinity, 0, 0);

        void Update()
        {
            if (!float.IsInfinity(destination.x)) transform.position = Vector3.MoveTowards(transform.position, destination, maxSpeed * Time.deltaTime);
        }
    }
}
