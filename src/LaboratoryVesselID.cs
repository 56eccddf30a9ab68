/// <summary>
/// Identifies the left or right laboratory vessel, or none.
/// </summary>
public enum LaboratoryVesselID
{
    None,
    Left,
    Right
}
