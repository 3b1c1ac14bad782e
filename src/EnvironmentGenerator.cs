/*
 * Its Init builds the level setting in a fixed order: the field grid, the edges, the edge sprite,
 * then the background.
 */
using UnityEngine;

public class EnvironmentGenerator : MimelixMonoBehaviour 
{
    public static EnvironmentGenerator Instance;

    public void Init()
    {
        FieldGenerator.Instance.Init();
        EdgeGenerator.Instance.Init();
        EdgeSpriteController.Instance.Init();
        BackgroundGenerator.Instance.Init();
    }
   
    void Awake()
    {
        Instance = this;
    }
}
