using UnityEngine;

namespace ReadDataStruct
{
    public class ScrollLoopController : MonoBehaviour
    {
        public void reset(int type)
        {
        }
    }
}
