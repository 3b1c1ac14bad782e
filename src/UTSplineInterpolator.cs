using System.Collections.Generic;

/// <summary>
/// Natural cubic spline through the points, added in increasing x; outside them it keeps the first
/// or last y. Through two points it is a straight line.
/// </summary>
public class UTSplineInterpolator : UTIInterpolator
{
    private readonly List<float> mX = new List<float>();
    private readonly List<float> mY = new List<float>();
    private float[] mCurvature;

    public float Length { get { return mX.Count == 0 ? 0.0f : mX[mX.Count - 1]; } }

    public void Add(float x, float y)
    {
        mX.Add(x);
        mY.Add(y);
        mCurvature = null;
    }

    public float Interpolate(float x)
    {
        int last = mX.Count - 1;
        if (last < 0) { return 0.0f; }
        if (x <= mX[0]) { return mY[0]; }
        if (x >= mX[last]) { return mY[last]; }
        if (mCurvature == null) { mCurvature = Curvature(); }

        int k = 0;
        while (mX[k + 1] < x) { k++; }
        float h = mX[k + 1] - mX[k];
        float a = (mX[k + 1] - x) / h;
        float b = (x - mX[k]) / h;
        return a * mY[k] + b * mY[k + 1] + ((a * a * a - a) * mCurvature[k] + (b * b * b - b) * mCurvature[k + 1]) * h * h / 6.0f;
    }

    /// <summary>
    /// Second derivatives at the points, zero at both ends.
    /// </summary>
    private float[] Curvature()
    {
        int n = mX.Count;
        var result = new float[n];
        var u = new float[n];
        for (int i = 1; i < n - 1; i++)
        {
            float sig = (mX[i] - mX[i - 1]) / (mX[i + 1] - mX[i - 1]);
            float p = sig * result[i - 1] + 2.0f;
            result[i] = (sig - 1.0f) / p;
            u[i] = (mY[i + 1] - mY[i]) / (mX[i + 1] - mX[i]) - (mY[i] - mY[i - 1]) / (mX[i] - mX[i - 1]);
            u[i] = (6.0f * u[i] / (mX[i + 1] - mX[i - 1]) - sig * u[i - 1]) / p;
        }
        for (int i = n - 2; i >= 0; i--)
        {
            result[i] = result[i] * result[i + 1] + u[i];
        }
        return result;
    }
}
