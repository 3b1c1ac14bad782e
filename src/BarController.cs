using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows how full the board is: the HUD bar follows the pucks count, and on a loss the circles
/// light one per puck on the board.
/// </summary>
public class BarController : MimelixMonoBehaviour
{
    public static BarController Instance;

    public Slider Bar;

    public GameObject[] Circles;

    private int mValue;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The bar shows value out of PuckController.MaxCountOfPucks.
    /// </summary>
    public void SetValue(int value)
    {
        mValue = value;
        Bar.value = (float)value / PuckController.Instance.MaxCountOfPucks;
    }

    public void SetBarCircles()
    {
        for (int i = 0; i < Circles.Length; i++)
        {
            Circles[i].SetActive(i < mValue);
        }
    }
}
