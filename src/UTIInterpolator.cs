/// <summary>
/// A curve through added (x, y) points; Length is the x of the last point.
/// </summary>
public interface UTIInterpolator
{
    float Length { get; }
    void Add(float x, float y);
    float Interpolate(float x);
}
