// Stand-in for the Unity engine: a light that can be switched off; lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
    }
}
