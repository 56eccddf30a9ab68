/// <summary>
/// Obstacle whose Open procedure disables its colliders and deactivates the object.
/// </summary>
public class ObstacleGate : Obstacle
{
    [ImpulseProcedure]
    public void Open()
    {
        Remove();
    }

    public override void Remove()
    {
        base.Remove();
        gameObject.SetActive(false);
    }
}
