/*
 * Builds a pipe on a unit grid from a list of points and carries the player through it. The list
 * is a polyline: its first and last points are the two ends, and its inner points should be
 * right-angle corners. Initialize drops inner points that are not corners, clears the children and
 * spawns segment prefabs along each straight run. It then orients the corners and the two end
 * segments and collects the segments on the listed points in path order. When an end segment
 * reports the player, a coroutine takes control, moves the player along the corner anchors to the
 * other end while shrinking and regrowing them, and then hands control back.
 */
using System.Collections;
using System.Collections.Generic;
using Brinonex;
using UnityEngine;

[ExecuteInEditMode]
public class PipeSystem : ImpulseSender
{
    [Header("Entrance")]
    public PipeSide endpoint0EntrySide;
    public PipeSide endpoint1EntrySide;
    [Header("References")]
    [BrinonexNonSerialized] public PipeSegment[] segmentPrefabs;

    /// <summary>
    /// This holds only the segments that stand on listed points (the ends and corners), not the
    /// straight pieces between them.
    /// </summary>
    private List<PipeSegment> segments = new List<PipeSegment>();

    PipeSegment segmentEndPoint0;
    PipeSegment segmentEndPoint1;

    [Header("Options")]
    public float translationSpeed = 2;
    public float targetScale = 0.5f;
    public float scaleDuration = 0.25f;

    [Header("Data")]
    public List<Vector2INT> pipeSegmentIndices = new List<Vector2INT>();

    PipeSegment CreateSegmentAt(int prefabIndex, Vector2INT index, bool replace = false)
    {
        // Children are named after their grid index, so the name also serves as an occupancy
        // check.
        var segmentTransform = transform.Find(index.ToString());

        // Returning null lets a cell shared by two runs keep the segment and orientation from the
        // first run that reached it.
        if (!replace &&  segmentTransform)
        {
            return null;
        }

        PipeSegment segment = ObjectUtility.CreateInstance(segmentPrefabs[prefabIndex]);

        segment.name = index.ToString();
        segment.transform.parent = transform;
        segment.transform.position = GetSegmentWorldPosition(index);
        segment.pipeSystem = this;

        return segment;
    }
    void CreatePipeSegment(Vector2INT start, Vector2INT end, PipeSide cornerIn, PipeSide cornerOut)
    {
        if (start.y == end.y)
        {
            int y = start.y;
            int min = Mathf.Min(start.x, end.x);
            int max = Mathf.Max(start.x, end.x);

            for (int x = min; x <= max; x++)
            {
                var index = new Vector2INT(x, y);
                // Ends are skipped here because InitializeEndSegment builds them afterwards with
                // replace set.
                bool isEndpoint = index == pipeSegmentIndices[0] || index == pipeSegmentIndices[pipeSegmentIndices.Count - 1];

                if (isEndpoint)
                {
                    continue;
                }

                bool isCorner = IsCorner(index);
                // Straight pieces alternate by coordinate parity; Mathf.Abs turns a negative
                // remainder such as -3 % 2 = -1 into 1.
                int firstOrSecondSegment = isCorner ? 2 :Mathf.Abs(x % 2);


                PipeSegment created = CreateSegmentAt(firstOrSecondSegment, index);
                // A corner is also the first cell of the next run; it already exists from the run
                // that ended there, so it is skipped and keeps the in and out sides computed for
                // that point.
                if (created == null)
                {
                    continue;
                }

                if (isCorner)
                {
                    created.SetOrientation(cornerIn, cornerOut);
                }
                else if (start.x < end.x)
                {
                    created.SetOrientation(PipeSide.Left, PipeSide.Right);
                }
                else
                {
                    created.SetOrientation(PipeSide.Right, PipeSide.Left);
                }
            }
        }
        else if (start.x == end.x)
        {
            int x = start.x;
            int min = Mathf.Min(start.y, end.y);
            int max = Mathf.Max(start.y, end.y);

            for (int y = min; y <= max; y++)
            {
                var index = new Vector2INT(x, y);
                bool isEndpoint = index == pipeSegmentIndices[0] || index == pipeSegmentIndices[pipeSegmentIndices.Count - 1];

                if (isEndpoint)
                {
                    continue;
                }

                bool isCorner = IsCorner(index);
                int firstOrSecondSegment = isCorner ? 2 :Mathf.Abs(y % 2);

                PipeSegment created = CreateSegmentAt(firstOrSecondSegment, index);

                if (created == null)
                {
                    continue;
                }

                if (isCorner)
                {
                    created.SetOrientation(cornerIn, cornerOut);
                }
                else if (start.y < end.y)
                {
                    created.SetOrientation(PipeSide.Bottom, PipeSide.Top);
                }
                else
                {
                    created.SetOrientation(PipeSide.Top, PipeSide.Bottom);
                }
            }
        }
    }
    bool IsVertical(Vector2INT p1, Vector2INT p2) { return p1.x == p2.x; }
    bool IsHorizontal(Vector2INT p1, Vector2INT p2) { return p1.y == p2.y; }
    PipeSegment InitializeEndSegment(Vector2INT segmentIndex, Vector2INT referenceSegmentIndex, PipeSide entrySide)
    {
        PipeSegment segment = null;
        PipeSide exitSide = PipeSide.Bottom;

        if (IsVertical(segmentIndex,referenceSegmentIndex))
        {
            // An entry side across the run's direction takes the corner prefab, and one along it
            // takes straight prefab 0.
            if (entrySide == PipeSide.Left || entrySide == PipeSide.Right)
            {
                segment = CreateSegmentAt(2, segmentIndex,true);
            }
            else
            {
                segment = CreateSegmentAt(0, segmentIndex, true);
            }

            // The exit faces the neighbouring point: an end below its neighbour exits Top, and an
            // end left of its neighbour exits Right.
            if (segmentIndex.y < referenceSegmentIndex.y)
            {
                exitSide = PipeSide.Top;
            }
            else
            {
                exitSide = PipeSide.Bottom;
            }
        }
        else if (IsHorizontal(segmentIndex,referenceSegmentIndex))
        {
            if (entrySide == PipeSide.Top || entrySide == PipeSide.Bottom)
            {
                segment = CreateSegmentAt(2, segmentIndex, true);
            }
            else
            {
                segment = CreateSegmentAt(0, segmentIndex, true);
            }

            if (segmentIndex.x < referenceSegmentIndex.x)
            {
                exitSide = PipeSide.Right;
            }
            else 
            {
                exitSide = PipeSide.Left;
            }
        }

        segment.SetOrientation(entrySide, exitSide);
        // Opens the trigger and hatch that let the player enter from this end.
        segment.EnableEntrance();

        return segment;
    }
    void InitializeEntranceSegment()
    { 
        segmentEndPoint0 = InitializeEndSegment(pipeSegmentIndices[0],pipeSegmentIndices[1], endpoint0EntrySide);
        segmentEndPoint0.transform.SetAsFirstSibling();
    }
    void InitializeExitSegment()
    {
        segmentEndPoint1 = InitializeEndSegment(pipeSegmentIndices[pipeSegmentIndices.Count - 1], pipeSegmentIndices[pipeSegmentIndices.Count - 2], endpoint1EntrySide);
        segmentEndPoint1.transform.SetAsLastSibling();
    }
    void AddSegment(Vector2INT index)
    {
        var segmentTransform = transform.Find(index.ToString());
        if (segmentTransform)
        {
            segments.Add(segmentTransform.GetComponent<PipeSegment>());
        }
    }
    void InitializeSegmentReferences()
    {
        // Lookup is by name in list order, so segments runs end 0, then the corners, then end 1,
        // whatever the sibling order.
        segments.Clear();
  
        for(int i = 0; i < pipeSegmentIndices.Count; i++)
        {
            AddSegment(pipeSegmentIndices[i]);
        }
    }
    public void InitializePipes()
    {
        ObjectUtility.ClearTransform(transform);

        // With fewer than two points the pipe stays empty and no end segments are set.
        if (pipeSegmentIndices.Count < 2)
        {
            return;
        }

        for (int i = 1; i < pipeSegmentIndices.Count; i++)
        {
            PipeSide cornerIn = PipeSide.Left;
            PipeSide cornerOut = PipeSide.Bottom;

            var previousSegment = pipeSegmentIndices[i - 1];
            var currentSegment = pipeSegmentIndices[i];

            // The last run has no next point; its start corner already exists and its far end is
            // skipped, so the default sides are not applied to it.
            if (i < pipeSegmentIndices.Count - 1)
            {
                var nextSegment = pipeSegmentIndices[i + 1];

                //horizontal direction
                if (previousSegment.y == currentSegment.y)
                {
                    //determine corner in
                    if (previousSegment.x < currentSegment.x)
                    {
                        cornerIn = PipeSide.Left;
                    }
                    else
                    {
                        cornerIn = PipeSide.Right;
                    }


                    //determine corner out
                    if (currentSegment.y < nextSegment.y)
                    {
                        cornerOut = PipeSide.Top;
                    }
                    else
                    {
                        cornerOut = PipeSide.Bottom;
                    }

                }
                //vertical direction
                if (previousSegment.x == currentSegment.x)
                {
                    if (previousSegment.y < currentSegment.y)
                    {
                        cornerIn = PipeSide.Bottom;
                    }
                    else
                    {
                        cornerIn = PipeSide.Top;
                    }
               

                    //determine corner out
                    if (currentSegment.x < nextSegment.x)
                    {
                        cornerOut = PipeSide.Right;
                    }
                    else
                    {
                        cornerOut = PipeSide.Left;
                    }
                }
            }

            CreatePipeSegment(previousSegment, currentSegment, cornerIn, cornerOut);
        }

        // References are collected last because they are found by child name, so every end and
        // corner must already exist.
        InitializeEntranceSegment();
        InitializeExitSegment();
        InitializeSegmentReferences();
    }
    public void ValidatePipeIndices()
    {
        ObjectUtility.ClearTransform(transform);

        for (int i = 0; i < pipeSegmentIndices.Count; i++)
        {
            // Example: [(0,0),(2,0),(4,0),(4,3)] drops (2,0) as a 180-degree point. The i-- then
            // re-tests (4,0) against its new neighbours (0,0) and (4,3); it forms 90 degrees with
            // them and stays.
            if (!IsCorner(pipeSegmentIndices[i]) && i!=0 && i!= pipeSegmentIndices.Count -1)
            {
                pipeSegmentIndices.RemoveAt(i);
                i--;
            }
        }
    }
    public override void Initialize()
    {
        base.Initialize();
        ValidatePipeIndices();
        InitializePipes();
    }

    public Vector3 GetSegmentWorldPosition(Vector2INT index)
    {
        // Each grid cell is one world unit, added to the system's position without its rotation or
        // scale; e.g. a system at (10,5,0) and index (2,-1) give (12,4,0).
        Vector3 localPosition = new Vector3(index.x, index.y);

        return transform.position + localPosition;
    }
    public Vector2INT WorldPositionToPipeIndex(Vector3 worldPosition)
    {
        var localPosition = worldPosition - transform.position;

        // Inverse of GetSegmentWorldPosition with rounding: (12.4,3.6,0) from a system at (10,5,0)
        // gives (2,-1).
        return new Vector2INT(
            Mathf.RoundToInt(localPosition.x),
            Mathf.RoundToInt(localPosition.y)
        );
    }

    bool IsCorner(Vector2INT pipeIndex)
    {
        // Only the first match is tested, so a repeated point is judged by its first occurrence.
        int indexOfPipeSegmentIndex = pipeSegmentIndices.FindIndex(x =>x == pipeIndex);

        if (indexOfPipeSegmentIndex != -1)
        {
            if (indexOfPipeSegmentIndex == 0 || indexOfPipeSegmentIndex == pipeSegmentIndices.Count - 1)
            {
                return false;
            }

            if (pipeSegmentIndices.Count > 2)
            {
                Vector2INT previous = pipeSegmentIndices[indexOfPipeSegmentIndex - 1];
                Vector2INT next = pipeSegmentIndices[indexOfPipeSegmentIndex + 1];

                Vector2 toPrev = (previous - pipeIndex).ToVector2().normalized;
                Vector2 toNext = (next - pipeIndex).ToVector2().normalized;

                float angle = Vector2.Angle(toPrev, toNext);

                // This allows one degree of tolerance; a point that is absent or sits at either
                // end is never a corner.
                if (Mathf.Abs(angle - 90) < 1) return true;
            }
        }

        return false;
    }
    public void RemovePipeSegment(Vector2INT index)
    {
        // Ends count as non-corners, so an end can be removed, and the next point then becomes the
        // end.
        if(!IsCorner(index))
        {
            pipeSegmentIndices.Remove(index);
        }
    }
    public void AddPipeSegment(Vector2INT index)
    {
        if (!pipeSegmentIndices.Contains(index))
        {
            // The point is appended, so a new point becomes the last end of the path.
            pipeSegmentIndices.Add(index);
        }
    }

    IEnumerator ScalePlayer(Vector3 startScale, Vector3 endScale)
    {
        float time = 0;
        while (time < scaleDuration)
        {
            // MoveTowards stops time at scaleDuration, so the last frame sets endScale exactly;
            // e.g. 0.25 s at 0.1 s frames gives factors 0.4, 0.8 and 1. A zero duration changes
            // nothing.
            time = Mathf.MoveTowards(time, scaleDuration,  Time.deltaTime);
            Singleton<PlayerControler>.self.modelContainer.localScale = Vector3.Lerp(startScale, endScale, time / scaleDuration);
            yield return null;
        }
    }
    IEnumerator FollowPath(List<Vector3> points)
    {
        for (int i = 0; i < points.Count; i++)
        {
            // The position is reread for each target so every leg starts where the previous one
            // ended; the Vector2 writes set z to 0.
            Vector2 currentPosition = Singleton<PlayerControler>.self.transform.position;
            Vector2 targetPosition = points[i];

            // Exact equality ends the loop because MoveTowards returns the target once it is
            // within one step; translationSpeed must be positive for that to happen.
            while (currentPosition != targetPosition)
            {
                currentPosition = Vector2.MoveTowards(currentPosition, targetPosition, translationSpeed * Time.deltaTime);
                Singleton<PlayerControler>.self.transform.position = currentPosition;
                yield return new WaitForFixedUpdate();
            }
       
        }
    }
    IEnumerator TranslationCoordinator(List<Vector3> path, Vector3 startPoint, Quaternion rotation)
    {
        // The flag is set before waiting on the player's action, so RegisterPlayerTrigger ignores
        // repeat triggers during the wait.
        inTransition = true;
        yield return Singleton<PlayerControler>.self.GetCurrentActionRoutine();

        TimeManager.SetTimeScale(0);
        Singleton<PlayerControler>.self.StopMovement();
        Singleton<PlayerControler>.self.gameObject.layer = LayerMask.NameToLayer("NonVolatileTriggers");
        // Lets one fixed step pass after the layer change before any movement.
        yield return new WaitForFixedUpdate();
        Sound.PlaySFX("pipe_enter");
        yield return FollowPath(new List<Vector3>() { startPoint });
        // Scaling is started but not awaited, so it runs while the player follows the path.
        StartCoroutine(ScalePlayer(Vector3.one, Vector3.one * targetScale));
        yield return FollowPath(path);
        Singleton<PlayerControler>.self.transform.rotation = rotation;
        Sound.PlaySFX("pipe_enter");
        // Regrowing also runs alongside, so movement resumes before the player is back to full
        // size.
        StartCoroutine(ScalePlayer(Vector3.one * targetScale, Vector3.one));
        Singleton<PlayerControler>.self.gameObject.layer = LayerMask.NameToLayer("Player");
        TimeManager.SetTimeScale(1);
        Singleton<PlayerControler>.self.StartMovement();

        inTransition = false;
    }

    List<Vector3> GeneratePoint0ToPoint1Path()
    {
        List<Vector3> points = new List<Vector3>();

        // With two corners, segments holds 4 entries, which gives 8 points: end 0's centre and
        // exit anchor, each corner's centre and exit anchor, then end 1's centre and entry anchor.
        // The straight cells between these points are crossed in straight lines.
        for (int i = 0; i < segments.Count - 1; i++)
        {
            PipeSegment segment = segments[i];

            points.Add(segment.transform.position);
            points.Add(segment.exitAnchor.position);
        }

        // Exit
        points.Add(segmentEndPoint1.transform.position);
        points.Add(segmentEndPoint1.entryAnchor.position);

        return points;
    }
    List<Vector3> GeneratePoint1ToPoint0Path()
    {
        List<Vector3> points = new List<Vector3>();

        // Exit
        points.Add(segmentEndPoint1.transform.position);
        points.Add(segmentEndPoint1.exitAnchor.position);

        // Walks back from the last corner to end 0, using entry anchors because the direction is
        // reversed.
        for (int i = segments.Count - 2; i >= 0; i--)
        {
            PipeSegment segment = segments[i];

            points.Add(segment.transform.position);
            points.Add(segment.entryAnchor.position);
        }

        return points;
    }
    bool inTransition;
    public void RegisterPlayerTrigger(PipeSegment segment)
    {
        if (isInteractable)
        {
            if (inTransition)
            {
                return;
            }
            if (segment == segmentEndPoint0)
            {
                // The far end skips the player until they leave its trigger, so arriving there
                // does not send them back.
                segmentEndPoint1.IgnoreNextColliderEntrance(Singleton<PlayerControler>.self);

                Quaternion targetRotation = segmentEndPoint1.entryAnchor.transform.rotation;

                // The player is first pulled to this end's entry anchor, then moved along the
                // path, and finally takes the rotation of the far end's entry anchor.
                StartCoroutine(TranslationCoordinator(GeneratePoint0ToPoint1Path(), segment.entryAnchor.position, targetRotation));
            }
            else if (segment == segmentEndPoint1)
            {
                segmentEndPoint0.IgnoreNextColliderEntrance(Singleton<PlayerControler>.self);

                Quaternion targetRotation = segmentEndPoint0.entryAnchor.transform.rotation;

                StartCoroutine(TranslationCoordinator(GeneratePoint1ToPoint0Path(), segment.entryAnchor.position, targetRotation));
            }
        }
       
    }
}
