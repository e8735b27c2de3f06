// Stand-in for the Spine runtime for Unity: a skeleton animation that only keeps its skeleton's alpha.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public float a = 1f;
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        readonly Skeleton m_Skeleton = new Skeleton();

        public Skeleton skeleton
        {
            get { return m_Skeleton; }
        }
    }
}
