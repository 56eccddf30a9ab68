/*
 * Corner piece that first takes the base rotation for its entry side and then decides whether to
 * mirror. It mirrors when the exit side is the next side clockwise from the entry. Mirroring flips
 * the sprite and puts the exit anchor at positive local x with a -90 degree turn; otherwise the
 * anchor sits at negative x turned +90 degrees.
 */
using UnityEngine;

public class PipeSegmnetTurn : PipeSegment
{
    public override void SetOrientation(PipeSide entrySide, PipeSide exitSide)
    {
        base.SetOrientation(entrySide, exitSide);

        bool mirror = false;

        Vector3 exitAnchorPos = exitAnchor.localPosition;
        Quaternion exitAnchorRotation = exitAnchor.localRotation;
        if (entrySide == PipeSide.Right)
        {
            // Example: entry Right (1) with exit Bottom (2) mirrors, while exit Top does not.
            mirror = exitSide == PipeSide.Bottom;
            exitAnchorPos.x = Mathf.Abs(exitAnchorPos.x) * ((mirror) ? 1 : -1);
        }
        if (entrySide == PipeSide.Bottom)
        {
            mirror = exitSide == PipeSide.Left;
            exitAnchorPos.x = Mathf.Abs(exitAnchorPos.x) * ((mirror) ? 1 : -1);
        }
        if (entrySide == PipeSide.Left)
        {
            mirror = exitSide == PipeSide.Top;
            exitAnchorPos.x = Mathf.Abs(exitAnchorPos.x) * ((mirror) ? 1 : -1);
        }
        if (entrySide == PipeSide.Top)
        {
            mirror = exitSide == PipeSide.Right;
            exitAnchorPos.x = Mathf.Abs(exitAnchorPos.x) * ((mirror) ? 1 : -1);
        }
        model.flipX = mirror;
        exitAnchorRotation = (mirror) ? Quaternion.Euler(0, 0, -90) : Quaternion.Euler(0, 0, 90);

        exitAnchor.localPosition = exitAnchorPos;
        exitAnchor.localRotation = exitAnchorRotation;
    }
}
