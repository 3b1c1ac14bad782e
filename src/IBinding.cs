/// <summary>
/// A pair of parameters: ApplyPrimary copies the primary value to the secondary, ApplySecondary the
/// other way.
/// </summary>
public interface IBinding
{
    void ApplyPrimary();
    void ApplySecondary();
}
