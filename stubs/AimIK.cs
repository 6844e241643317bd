// Stand-in for the FinalIK plug-in's AimIK (RootMotion.FinalIK): a component that Player switches
// on and off. It bends no bones.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class AimIK : MonoBehaviour
    {
    }
}
