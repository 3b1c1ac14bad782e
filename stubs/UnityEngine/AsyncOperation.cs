// Stand-in for Unity's AsyncOperation (UnityEngine): an operation that here is always done at once.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
    }
}
