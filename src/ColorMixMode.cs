/// <summary>
/// Ways two colours can be combined, including no mixing at all.
/// </summary>
public enum ColorMixMode
{
    None,
    Add,
    Substract,
    Multiply,
    Divide
}
