using UnityEngine;

/// <summary>
/// An object the generators place on the board.
/// </summary>
public interface IGenerate
{
    Vector3 Position { get; }
    Rigidbody2D Rigidbody { get; }
    void SetPosition(Vector3 position);
    void SetInitState();
    void SetNormalState();
}
