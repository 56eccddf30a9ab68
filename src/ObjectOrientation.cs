/// <summary>
/// Whether an object faces in or out.
/// </summary>
public enum ObjectOrientation
{
    In,
    Out
}
