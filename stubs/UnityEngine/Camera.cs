// Stand-in for the Unity engine: a camera; renders nothing, but runs its image effects (Host.Frame).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
    }
}
