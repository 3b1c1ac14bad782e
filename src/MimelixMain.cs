/*
 * Keeps a growing array of MimelixObject and calls UpdateEvent on each every frame from its single
 * Update, as one instance that is created when none exists.
 */
using UnityEngine;

public class MimelixMain : MimelixMonoBehaviour
{
    private static MimelixMain instance;

    public MimelixObject[] AllGameElement;
    MimelixObject[] temporaryArray;

    public static MimelixMain Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MimelixMain>();
                if (instance == null)
                {
                   instance = new GameObject().AddComponent<MimelixMain>();
                }
            }
            return instance; }
    }
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance )
        {
            GameObject.Destroy(gameObject);
            return;
        }

    }
    public void AddGameElement(MimelixObject obj)
    {
        // Grows by one: the old array is kept in temporaryArray, indices below its length are
        // copied into the new array, and obj fills the last slot, so 3 elements become 4 with obj
        // at index 3.
        temporaryArray = AllGameElement;
        AllGameElement = new MimelixObject[temporaryArray.Length + 1];
        Lib.ArrayPassingThrough <MimelixObject>(AllGameElement, AddElementsToArray);
        // Nothing checks for duplicates, so an object added twice updates twice per frame.
        AllGameElement[AllGameElement.Length - 1] = obj;
    }
    void UpdateElement(int i)
    {
        AllGameElement[i].UpdateEvent();
    }
    void AddElementsToArray(int i)
    {
        if (i < temporaryArray.Length)
        {
            AllGameElement[i] = temporaryArray[i];
        }
    }
    void Update()
    {
        Lib.ArrayPassingThrough<MimelixObject>(AllGameElement, UpdateElement);
    }
}
