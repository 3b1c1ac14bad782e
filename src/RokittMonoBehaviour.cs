/// <summary>
/// The older name of MimelixMonoBehaviour, still the base of a few controllers.
/// </summary>
public class RokittMonoBehaviour : MimelixMonoBehaviour
{
}
